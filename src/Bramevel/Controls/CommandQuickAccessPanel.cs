/*
 * Shows a button for each user command and keeps the set in step with a reactive command list.
 * Buttons are made for the commands already present, then added or removed as the list raises
 * Added and Removed. Clicking a button pushes its command onto CommandInvoked. Each button follows
 * its command's name and ShowInQuickAccess flag, and the panel shows only while some command in
 * the list has that flag set.
 */
using ZalroRo;
using MoreLinq;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using QuaroNix;
using RalleRa;

namespace Bramevel.Controls
{
    public class CommandQuickAccessPanel : FlowLayoutPanel
    {
        private readonly RxList<UserCommand> _commands;
        public readonly Subject<UserCommand> CommandInvoked= new Subject<UserCommand>();

        /// <summary>
        /// Buttons in creation order; each button's Tag holds its command's Guid Id, which Remove
        /// uses to find it.
        /// </summary>
        private readonly List<System.Windows.Forms.Button> _buttons = new List<System.Windows.Forms.Button>();

        public CommandQuickAccessPanel(RxList<UserCommand> commands)
        {
            Size = new Size(670,46);
            Margin = Padding.Empty;
            Padding = new Padding(4);
            BackColor = GlobalStatic.LocalColor.Header;
            Visible = false;

            _commands = commands;
            _commands.ForEach(Add);
            _commands.Added.Subscribe(Add);
            _commands.Removed.Subscribe(Remove);
        }

        private void Add(UserCommand command)
        {
            var button = new RalleRa.Button(command.Name)
            {
                Size = new Size(60, 32),
                MinimumSize = new Size(48, 32),
                MaximumSize = new Size(100, 32),
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Visible = command.ShowInQuickAccess,
                Tag = command.Id
            };

            button.Events().MouseClick.Subscribe(_=>  CommandInvoked.OnNext(command));

            // WhenAnyValue also emits the current value on subscribe, so the button's visibility
            // is set at once and the panel is re-checked on every later change.
            command.WhenAnyValue(x => x.ShowInQuickAccess).Subscribe(x =>
            {
                button.InvokeIfRequired(() => button.Visible = x);
                SetVisibility();
            });

            command.WhenAnyValue(x => x.Name).Subscribe(x => { button.InvokeIfRequired(() => button.Text = x); });

            _buttons.Add(button);
            Controls.Add(button);

            SetVisibility();
        }

        private void Remove(UserCommand command)
        {
            var toRemove = _buttons.FirstOrDefault(x => (Guid)x.Tag == command.Id);

            if (toRemove == null)
                return;

            this.InvokeIfRequired(() => Controls.Remove(toRemove));
            
            _buttons.Remove(toRemove);
            toRemove.Dispose();

            SetVisibility();
        }

        private void SetVisibility()
        {
            this.InvokeIfRequired(()=>Visible = _commands.Any(x => x.ShowInQuickAccess));
        }
    }
}
