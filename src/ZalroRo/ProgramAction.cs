/*
 * Describes one registered program action: a delegate that takes an optional value, plus an
 * optional widget type and data source used to build an input control for that value, hotkey
 * settings, a category and a run condition. Both Run overloads invoke the delegate on the thread
 * pool. The parameterless one first checks Condition and skips the call when it returns false.
 */
using System;
using System.Threading.Tasks;
using Bramevel.ZalroRo.Settings;
using ReactiveUI.Fody.Helpers;

namespace ZalroRo {

    public class ProgramAction {
        public int    Id            { get; private set; }
        public string Name          { get; private set; }
        /// <summary>
        /// Always mirrors Name. The combo box in CommandsSubPanel displays this property.
        /// </summary>
        public string DisplayName   => Name;
        public string Category      { get; set; }
        public Action<object> Action { get; private set; }

        public bool HotkeyEnabled { get; private set; }

        public System.Windows.Forms.Keys? DefaultHotkey { get; private set; }

        private readonly System.Type _dataInputWidgetType;
        public           bool HasWidget => _dataInputWidgetType != null;

        private readonly object _dataSource;
        public           bool   HasDataSource => _dataSource != null;
        /// <summary>
        /// Needs HasWidget to be true. It returns a fresh widget with no data source bound and no
        /// value set.
        /// </summary>
        public DataInputWidget GetWidget() { return (DataInputWidget)Activator.CreateInstance(_dataInputWidgetType); }

        public Func<bool> Condition { get; private set; }

        /// <summary>
        /// Builds a new widget each time, binds the data source when there is one, and only then
        /// sets the initial value.
        /// </summary>
        public DataInputWidget GetWidget(object value) {
            var widget = (DataInputWidget)Activator.CreateInstance(_dataInputWidgetType);

            if (HasDataSource)
                widget.BindSource(_dataSource);

            widget.SetValue(value);

            return widget;
        }

        public ProgramAction(int    id,
                             string name,
                             Action<object>     action,
                             System.Type widgetType = null,
                             object dataSource = null,
                             bool hotkeyEnabled = false,
                             System.Windows.Forms.Keys? defaultHotkey = null,
                             string category = null,
                             Func<bool> condition = null )
        {
            Id          = id;
            Name        = name;
            Category    = category;
            Action      = action;
            _dataInputWidgetType = widgetType;
            _dataSource = dataSource;
            HotkeyEnabled = hotkeyEnabled;
            DefaultHotkey = defaultHotkey ?? default;
            Condition = condition;
        }

        /// <summary>
        /// This constructor and the next leave Id at 0, Condition null and HotkeyEnabled false.
        /// </summary>
        public ProgramAction(string name, string displayName, Action<object> action) {
            (Name, Action) = (name, action);
        }

        public ProgramAction(string name,
                             string displayName,
                             Action<object>     action,
                             System.Type type = null,
                             object dataSource = null) {
            (Name, Action, _dataInputWidgetType, _dataSource) = (name, action, type, dataSource);
        }

        /// <summary>
        /// Ignores Condition. ConfigureAwait(false) means the continuation need not resume on the
        /// caller's UI thread.
        /// </summary>
        public async Task Run(object value) { await Task.Run(() => { Action(value); }).ConfigureAwait(false); }

        public async Task Run() {
            // A null Condition means the action always runs.
            if (Condition != null && !Condition())
                return;

            await Task.Run(() => { Action(default); }).ConfigureAwait(false);
        }
    }
}
