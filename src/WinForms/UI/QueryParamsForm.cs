/*
 * Asks the user for the values of a report's SQL parameters. SetData adds a label and a TextEdit
 * for each parameter, stacks them in rows and grows the dialog to fit. Each editor validates its
 * text by converting it to the type of the parameter's current value. OK validates every editor
 * and closes the dialog only when all of them pass. GetData then writes the converted values back
 * into the same SqlParameter objects and returns them in their input order.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Lorvomex.Reports.SqlQueryEditor.WinForms.UI
{
    /// <summary>
    /// Shows one editor per query parameter; each typed value must convert to the type of the
    /// parameter's current value.
    /// </summary>
    public partial class QueryParamsForm : XtraForm
    {
      private readonly List<(SqlParameter Parameter, TextEdit Editor)> _editors = new List<(SqlParameter, TextEdit)>();

      public QueryParamsForm(string reportName)
      {
        InitializeComponent();
        this.Text = $"Parametry raportu: {reportName}";
      }

      public void SetData(IEnumerable<SqlParameter> parameters)
      {
        foreach (var parameter in parameters)
        {
          // Rows are 26 px apart, starting at y = 12; the third parameter (two editors already
          // added) sits at 12 + 2 × 26 = 64.
          int top = 12 + _editors.Count * 26;
          var label = new LabelControl { Text = parameter.ParameterName, Location = new Point(12, top + 3) };
          var editor = new TextEdit
          {
            Location = new Point(140, top),
            Size = new Size(200, 20),
            TabIndex = _editors.Count,
            Text = Convert.ToString(parameter.Value, CultureInfo.CurrentCulture)
          };
          editor.Validating += txtParameter_Validating;
          Controls.Add(label);
          Controls.Add(editor);
          _editors.Add((parameter, editor));
        }
        // The height covers all rows plus 45 px for the buttons, which are anchored bottom-right
        // and so move with it; three parameters give 12 + 78 + 45 = 135.
        ClientSize = new Size(ClientSize.Width, 12 + _editors.Count * 26 + 45);
      }

      /// <summary>
      /// Returns the parameters with the typed values; call after ShowDialog returned OK.
      /// </summary>
      public IEnumerable<SqlParameter> GetData()
      {
        // The caller's own SqlParameter objects are changed, so any other reference to them sees
        // the new values too.
        foreach (var (parameter, editor) in _editors)
          parameter.Value = ConvertValue(parameter, editor.Text);
        return _editors.Select(e => e.Parameter).ToList();
      }

      /// <summary>
      /// A null or DBNull value makes the parameter a string, and its text is kept exactly as
      /// typed.
      /// </summary>
      private static Type GetValueType(SqlParameter parameter) =>
        parameter.Value == null || parameter.Value is DBNull ? typeof(string) : parameter.Value.GetType();

      /// <summary>
      /// Uses the current culture, so under a Polish culture a decimal typed as 1,5 converts to
      /// 1.5.
      /// </summary>
      private static object ConvertValue(SqlParameter parameter, string text) =>
        TypeDescriptor.GetConverter(GetValueType(parameter)).ConvertFromString(null, CultureInfo.CurrentCulture, text);

      private void btnOk_Click(object sender, EventArgs e)
      {
        bool valid = true;
        // Uses &= rather than && so that every editor is validated and each invalid one shows its
        // error, not only the first.
        foreach (var (_, editor) in _editors)
          valid &= editor.DoValidate();

        if (valid)
          DialogResult = DialogResult.OK;
      }

      private void txtParameter_Validating(object sender, CancelEventArgs e)
      {
        var (parameter, editor) = _editors.First(x => x.Editor == sender);
        try
        {
          ConvertValue(parameter, editor.Text);
        }
        catch (Exception)
        {
          // The message names the expected type, e.g. Int32 for an int value, and Cancel keeps the
          // focus in the editor.
          editor.ErrorText = $"Wartość musi być typu {GetValueType(parameter).Name}";
          e.Cancel = true;
        }
      }
    }
}
