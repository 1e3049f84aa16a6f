/*
 * Wraps one Clip and builds three panels for it, binding the clip's values into the text and image
 * panels and turning mouse gestures on them into requests published on public subjects. Owners
 * subscribe to those subjects and do the actual queueing, previewing, editing or tagging. The view
 * itself only updates labels and queued styling. It also re-raises the clip's own category and tag
 * changes as CategoryChanged and TagChanged, each carrying this view, so listeners know which view
 * to move or refresh.
 */
using FluentDragDrop;
using System;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using LibVLCSharp.Shared;
using System.Collections.Generic;
using ReactiveUI;
using Bramevel.Types;

namespace Bramevel
{
    public class ClipView
    {
        /// <summary>
        /// Set once in the constructor; every proxy property below reads through it on each call.
        /// </summary>
        private Clip _clip;
        public Clip Clip => _clip;
        public ClipViewTextPanel TextView;

        public ClipViewImagePanel ImageView;
        public ClipViewPlaylistPanel PlaylistView;

        private enum ClipViewType
        {
            TextView,
            ImageView,
            PlaylistView
        }
        /// <summary>
        /// Each subject only publishes; nothing here acts on its own requests.
        /// </summary>
        public Subject<ClipView> QueueRequested = new();
        public Subject<ClipView> DequeueRequested = new();

        public Subject<ClipView> ReplayQueueRequested = new();
        public Subject<Clip> InfoFormRequested = new();
        public Subject<(Tag, Point)> TagSelectorRequested = new();
        public Subject<(ClipView, Point)> PreviewRequested = new();
        /// <summary>
        /// Raised before every click, drag start and tag-selector request, and whenever the pointer
        /// leaves a hover area, so a floating preview never outlives the gesture that opened it.
        /// </summary>
        public Subject<Unit> PreviewAbortRequested = new();
        public Subject<Clip> EditorRequested = new();
        public Subject<ClipView> CategoryChanged = new();
        public Subject<ClipView> TagChanged = new();

        /// <summary>
        /// The panels are built with this view before any binding, because binding reads their
        /// labels. Only the text panel gets BindLabelControls, and the playlist panel gets no
        /// bindings here.
        /// </summary>
        public ClipView(Clip clip)
        {
            _clip = clip;

            TextView = new ClipViewTextPanel(this);
            ImageView = new ClipViewImagePanel(this);
            PlaylistView = new ClipViewPlaylistPanel(this);

            BindBasicControls(TextView);
            BindLabelControls(TextView);
            BindBasicControls(ImageView);

            // ObservableForProperty skips the current value, so CategoryChanged fires only on
            // later changes. WhenAnyValue emits at once, so TagChanged fires once during
            // construction.
            _clip.ObservableForProperty(x => x.PreviousCategory).Subscribe(x => CategoryChanged.OnNext(this));
            _clip.WhenAnyValue(x => x.Tag).Subscribe(x => TagChanged.OnNext(this));
        }

        #region Data binding
        private void BindBasicControls(ClipViewPanel viewPanel)
        {
            // WhenAnyValue emits the current name first, so the label is filled immediately.
            _clip.WhenAnyValue(x => x.CustomName).BindTo(viewPanel.NameLabel, l => l.Text);

            // A change of the active trim set, of the set list or of the active set's points
            // recomputes the whole label from the clip, so the value passed in is ignored.
            Observable
                .Merge(_clip.WhenAnyValue(x => x.ActiveTrimSet).Select(_ => Unit.Default), _clip.TrimSets.Changed)
                .Select(_ => _clip.GetTrimSet()?.Changed.Select(_ => Unit.Default).StartWith(Unit.Default) ?? Observable.Return(Unit.Default))
                .Switch()
                .Subscribe(x =>
                    viewPanel.DurationLabel.InvokeIfRequired(() =>
                        viewPanel.DurationLabel.Text = _clip.CutDuration.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT) + (_clip.IsCut ? "✂" : string.Empty)));

            // Panels lack some of these controls, and those are null; FindAll drops them before
            // events are subscribed.
            new List<Control>
            {
                viewPanel, viewPanel.NameLabel, viewPanel.DateLabel, viewPanel.DurationLabel,
                viewPanel.HeaderPanel, viewPanel.ThumbnailPictureBox, viewPanel.InPointLabel, viewPanel.OutPointLabel,
            }.FindAll(c => c is not null).ForEach(c =>
                c.Events().MouseClick.Where(e => e is not null)
                    .Subscribe(e =>
                    {
                        // The preview closes on any button. Left then queues, right opens the
                        // editor and middle asks for a replay; any other button only closes the
                        // preview.
                        PreviewAbortRequested.OnNext(default);
                        if (e.Button == MouseButtons.Left)
                            QueueRequested.OnNext(this);
                        if (e.Button == MouseButtons.Right)
                            EditorRequested.OnNext(Clip);
                        if (e.Button == MouseButtons.Middle)
                            ReplayQueueRequested.OnNext(this);
                    })
            );

            // Only a left click on the order label opens the info form; other buttons do nothing
            // here.
            viewPanel.OrderLabel.Events().MouseClick.Where(e => e.Button == MouseButtons.Left).Subscribe(b =>
                InfoFormRequested.OnNext(Clip));

            // Drag starts from the name label only, carrying the Clip itself, which tab buttons
            // accept on drop. A preview opening during the drag would end it, so it is closed
            // first.
            viewPanel.NameLabel.Events().MouseDown.Subscribe(_ => PreviewAbortRequested.OnNext(default));
            // The drag begins after the mouse moves with the button down, as a Move, carrying the
            // Clip. Its cursor image is the thumbnail, cast to Bitmap and shrunk to fit 100 by
            // 100.
            viewPanel.NameLabel.Events().MouseDown.Subscribe(b =>
                viewPanel.NameLabel.InitializeDragAndDrop()
                    .Move()
                    .OnMouseMove()
                    .WithData(() =>
                        _clip)
                    .WithPreview(clip => ((Bitmap)Thumbnail).ShrinkUntilFits(100, 100))
                    .RelativeToCursor());

            // A preview opening over the selector would take its focus and close it, so it is
            // closed first, as on any other click.
            viewPanel.TagSelectorRequested
                .Subscribe(x =>
                {
                    PreviewAbortRequested.OnNext(default);
                    TagSelectorRequested.OnNext(x);
                });

            // The preview is placed from the panel's screen position, 100 px left and 189 px up; a
            // panel at screen (500, 400) puts it at (400, 211).
            viewPanel.ThumbnailPictureBox?.Events().MouseEnter.Subscribe(b =>
            PreviewRequested.OnNext((this, new Point(viewPanel.Parent.PointToScreen(viewPanel.Location).X - 100, viewPanel.Parent.PointToScreen(viewPanel.Location).Y - 189))));
            viewPanel.ThumbnailPictureBox?.Events().MouseLeave.Subscribe(b =>
            PreviewAbortRequested.OnNext(default));

            // On hover the order label shows a pencil to mark it as clickable, and on leave it
            // goes back to the clip's current Index.
            viewPanel.OrderLabel.Events().MouseEnter.Subscribe(b => viewPanel.OrderLabel.Text = "✎");
            viewPanel.OrderLabel.Events().MouseLeave.Subscribe(b => viewPanel.OrderLabel.Text = Index.ToString());
        }

        /// <summary>
        /// TimeSpan "mm\:ss" shows only the minutes and seconds parts, so 83 s gives "01:23" and 1
        /// h 2 min 3 s gives "02:03". A null point leaves the label text null.
        /// </summary>
        private void BindLabelControls(ClipViewTextPanel viewPanel)
        {
            _clip.WhenAnyValue(clip => clip.InPoint).Select(x => x?.ToString("mm\\:ss")).BindTo(viewPanel.InPointLabel, l => l.Text);
            _clip.WhenAnyValue(clip => clip.OutPoint).Select(x => x?.ToString("mm\\:ss")).BindTo(viewPanel.OutPointLabel, l => l.Text);

            new List<Control>
            {
                viewPanel, viewPanel.NameLabel, viewPanel.DateLabel, viewPanel.DurationLabel, viewPanel.InPointLabel, viewPanel.OutPointLabel
            }.ForEach(c =>
            {
                // Here the preview sits 90 px right of the panel and 189 px up. Moving between
                // these child labels raises leave then enter, so the preview closes and is
                // requested again.
                c.Events().MouseEnter.Subscribe(_ => PreviewRequested.OnNext((this, new Point(viewPanel.Parent.PointToScreen(viewPanel.Location).X + 90, viewPanel.Parent.PointToScreen(viewPanel.Location).Y - 189))));
                c.Events().MouseLeave.Subscribe(_ => PreviewAbortRequested.OnNext(default));
            });
        }
        #endregion

        #region Bindings
        /// <summary>
        /// Same request as a left click, but no preview abort is sent first.
        /// </summary>
        public void Queue()
        {
            QueueRequested.OnNext(this);
        }

        /// <summary>
        /// The playlist panel has no queued styling.
        /// </summary>
        public void SetQueued()
        {
            TextView.SetQueued();
            ImageView.SetQueued();
        }
        /// <summary>
        /// Striping is reapplied after the dequeued style, which would otherwise override the
        /// panel's alternating row colour.
        /// </summary>
        public void SetDequeued()
        {
            TextView.SetDequeued();
            ImageView.SetDequeued();

            GlobalStatic.ApplyStriping(TextView);
            GlobalStatic.ApplyStriping(ImageView);
        }
        #endregion

        #region Clip proxy
        public Guid Id => _clip.Id;
        public int Index => _clip.Index;
        public string CustomName => _clip.CustomName;
        public string FileName => _clip.FileName;
        public DateTime Date => _clip.Date;
        public TimeSpan Duration => _clip.Duration;
        public TimeSpan? InPoint => _clip.InPoint;
        public TimeSpan? OutPoint => _clip.OutPoint;
        public Category Category => _clip.Category;
        public Tag Tag => _clip.Tag;
        public Image Thumbnail => _clip.Thumbnail;
        public Category PreviousCategory => _clip.PreviousCategory;
        #endregion
    }
}
