/*
 * Renders one UserAction as a 294x30 row made of a drag glyph, the action's display name, an
 * optional input widget built by the action, and a remove button. When the action has a widget,
 * edits made in it are written back to UserAction.Value, which is what the action receives when it
 * runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuaroNix.WinForms;
using static Bramevel.GlobalStatic.LocalColor;
using static System.Drawing.Color;
using static System.Drawing.ContentAlignment;
using static System.Windows.Forms.FlatStyle;
using static ReactiveUI.PropertyBindingMixins;
using static System.Windows.Forms.EventExtensions;

namespace ZalroRo.Settings {
    public class UserActionEntry : ReactiveItemPanel<UserAction> {
        public UserActionEntry(UserAction userAction) {
            Item      = userAction;
            Size      = new Size(294, 30);
            BackColor = FromArgb(37, 37, 37);
            Padding   = new Padding(2);
            AllowDrop = true;

            // DragLabel and RemoveButton are not declared here. They are inherited members that
            // this constructor assigns.
            DragLabel = new Label { Size = new Size(20, 20),
                                    Location = new Point(2, 2),
                                    Text = "⭿",
                                    Font = new Font("Segoe UI", 14, FontStyle.Regular),
                                    ForeColor = White,
                                    FlatStyle = Flat
                                  };

            // Starts 2 pixels after the 22-pixel drag label, so it spans x 24 to 202.
            var actionLabel = new Label {
                                            Location = new Point(DragLabel.Right + 2, 3),
                                            Size = new Size(178, 24),
                                            ForeColor = Bramevel.GlobalStatic.LocalColor.Text,
                                            Font = new Font("Arial", 8, FontStyle.Bold),
                                            Text = userAction.Action.DisplayName,
                                            TextAlign = MiddleCenter
            };

            if (userAction.Action.HasWidget) {
                // The widget starts from the stored Value and sits at x 206, 4 pixels past the
                // name label.
                var widget = userAction.Action.GetWidget(userAction.Value);
                widget.Location = new Point(actionLabel.Right + 4, actionLabel.Top);

                // Only the widget writes to the model here; later changes to Value are not pushed
                // back into the widget.
                widget.ValueChanged.Subscribe(x => { userAction.Value = x; });

                Controls.Add(widget);
            }

            // Width must already be 294 from the Size set above, which puts the button at x 272.
            RemoveButton = new Button {
                                          Size = new Size(20, 20),
                                          Location = new Point(Width - 22, 4),
                                          Text = "X",
                                          BackColor = FromArgb(88, 87, 88),
                                          FlatStyle = Flat
                                      };

            Controls.AddRange(new Control[] {
                                                DragLabel,
                                                actionLabel,
                                                RemoveButton
            });
        }
    }
}
