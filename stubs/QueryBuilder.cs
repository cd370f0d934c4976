// Stand-in for the DevExpress query builder: one dialog with the SQL text and a grid of parameters
// (name, type, value or expression). On OK the SQL is run on the server inside a transaction that is
// rolled back, so its effects are not kept; a server error becomes SqlExecutionException.
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.DataAccess.Native.Sql.ConnectionProviders;
using DevExpress.DataAccess.Sql;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.DataAccess.UI.Sql
{
    public class QueryBuilderEditQueryContext
    {
        public bool EnableCustomSql { get; set; }
    }

    public static class SqlDataSourceUIHelper
    {
        /// <summary>
        /// The context is ignored and the dialog takes only SQL text, so a new query is always a
        /// CustomSqlQuery; the DevExpress query builder also builds SelectQuery objects visually.
        /// </summary>
        public static bool AddQueryWithQueryBuilder(SqlDataSource dataSource, QueryBuilderEditQueryContext context)
        {
            var query = new CustomSqlQuery();
            if (!QueryBuilderForm.Edit(query, dataSource.ConnectionParameters))
                return false;
            dataSource.Queries.Add(query);
            return true;
        }

        /// <summary>
        /// A SelectQuery fails the cast and throws InvalidCastException here, whereas DevExpress
        /// opens it in its visual editor.
        /// </summary>
        public static bool EditQueryWithQueryBuilder(SqlQuery query, QueryBuilderEditQueryContext context) =>
            QueryBuilderForm.Edit((CustomSqlQuery)query, query.DataSource.ConnectionParameters);
    }

    public class QueryBuilderForm : Form
    {
        private static readonly Type[] ParameterTypes =
            { typeof(string), typeof(int), typeof(long), typeof(double), typeof(decimal), typeof(bool), typeof(DateTime) };

        private readonly TextBox _sql = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10) };
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Bottom, Height = 150 };

        public QueryBuilderForm()
        {
            Text = "Kreator zapytania";
            ClientSize = new Size(600, 420);
            StartPosition = FormStartPosition.CenterParent;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Nazwa" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Typ", ToolTipText = string.Join(", ", ParameterTypes.Select(t => t.Name)) });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Wartość / wyrażenie", Width = 200 });
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Wyrażenie" });

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            ok.Click += (s, e) => { if (ReadParameters()) DialogResult = DialogResult.OK; };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.AddRange(new Control[] { _sql, _grid, buttons });
            CancelButton = cancel;
        }

        private QueryParameter[] _parameters;

        public string Sql { get => _sql.Text; set => _sql.Text = value; }
        /// <summary>One row a parameter: name, type name, value or expression, and whether it is an expression.</summary>
        public DataGridViewRowCollection Parameters => _grid.Rows;

        internal static bool Edit(CustomSqlQuery query, DataConnectionParametersBase connectionParameters)
        {
            using var form = new QueryBuilderForm { Sql = query.Sql };
            foreach (var p in query.Parameters)
                form.Parameters.Add(p.Name, p.Type.Name,
                    p.Value is Expression e ? e.ExpressionString : Convert.ToString(p.Value), p.Value is Expression);

            if (form.ShowDialog() != DialogResult.OK)
                return false;

            Check(form.Sql, form._parameters, connectionParameters);
            query.Sql = form.Sql;
            query.Parameters.Clear();
            query.Parameters.AddRange(form._parameters);
            return true;
        }

        /// <summary>
        /// Reads the rows that name a parameter; a row whose type or value does not fit shows its
        /// error and nothing is read.
        /// </summary>
        private bool ReadParameters()
        {
            _grid.EndEdit();
            var parameters = new List<QueryParameter>();
            bool valid = true;
            foreach (var row in _grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && !string.IsNullOrWhiteSpace(r.Cells[0].Value as string)))
            {
                try
                {
                    parameters.Add(ReadParameter(row));
                    row.ErrorText = "";
                }
                catch (Exception ex)
                {
                    row.ErrorText = ex.Message;
                    valid = false;
                }
            }
            _parameters = parameters.ToArray();
            return valid;
        }

        private static QueryParameter ReadParameter(DataGridViewRow row)
        {
            var name = ((string)row.Cells[0].Value).Trim().TrimStart('@');
            var typeName = (row.Cells[1].Value as string)?.Trim();
            var type = string.IsNullOrEmpty(typeName) ? typeof(string) : ParameterTypes.FirstOrDefault(t => t.Name == typeName)
                ?? throw new ArgumentException("Typ musi być jednym z: " + string.Join(", ", ParameterTypes.Select(t => t.Name)));
            var text = row.Cells[2].Value as string ?? "";
            object value = Equals(row.Cells[3].Value, true)
                ? new Expression(text, type)
                : TypeDescriptor.GetConverter(type).ConvertFromString(text);
            return new QueryParameter(name, type, value);
        }

        private static void Check(string sql, QueryParameter[] parameters, DataConnectionParametersBase connectionParameters)
        {
            using var connection = MsSqlConnectionProvider.CreateConnection(connectionParameters);
            connection.Open();
            using var transaction = connection.BeginTransaction();
            using var command = new SqlCommand(sql, connection, transaction);
            foreach (var p in parameters)
                command.Parameters.AddWithValue(p.Name,
                    (p.Value is Expression e ? ParametersEvaluator.EvaluateExpression(e, parameters) : p.Value) ?? DBNull.Value);
            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                throw new SqlExecutionException(ex.Message, ex);
            }
            finally
            {
                transaction.Rollback();
            }
        }
    }
}
