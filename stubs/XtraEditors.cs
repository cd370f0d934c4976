// Stand-in for the DevExpress WinForms editors: the members this project calls, on standard WinForms controls.
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Ellipsis, Left, Right }

    public enum TextEditStyles { Standard, HideTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons)
                Add(button);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly TextBox _owner;
        internal RepositoryItemTextEdit(TextBox owner) { _owner = owner; }
        public int MaxLength { get => _owner.MaxLength; set => _owner.MaxLength = value; }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        internal RepositoryItemComboBox(ComboBox owner) { Items = owner.Items; }
        public ComboBox.ObjectCollection Items { get; }
    }

    /// <summary>A button cell of a grid column; pressing it raises Click and ButtonClick for the focused row.</summary>
    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public event EventHandler Click;
        public event ButtonPressedEventHandler ButtonClick;

        internal void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            // This always reports the first button, or null when there is none, whereas DevExpress
            // passes the button that was actually pressed.
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(Buttons.Count > 0 ? Buttons[0] : null));
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class FormIconOptions
    {
        private readonly Form _form;
        internal FormIconOptions(Form form) { _form = form; }
        public Icon Icon { get => _form.Icon; set => _form.Icon = value; }
        public Image LargeImage { get; set; }
    }

    public class XtraForm : Form
    {
        public XtraForm() { IconOptions = new FormIconOptions(this); }
        public FormIconOptions IconOptions { get; }
    }

    public class SimpleButton : Button { }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    public class TextEdit : TextBox
    {
        private readonly ErrorProvider _errorProvider = new ErrorProvider();

        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }

        public RepositoryItemTextEdit Properties { get; }

        public string ErrorText
        {
            get => _errorProvider.GetError(this);
            set => _errorProvider.SetError(this, value);
        }

        public bool DoValidate()
        {
            var e = new CancelEventArgs();
            OnValidating(e);
            return !e.Cancel;
        }

        /// <summary>The error text is cleared when nothing cancels the validation.</summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel)
                ErrorText = "";
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            // This is fixed to a drop-down list, so no text can be typed. A DevExpress
            // ComboBoxEdit accepts typed text by default, and TextEditStyle, which controls that
            // there, is only a stored value here.
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }
    }
}
