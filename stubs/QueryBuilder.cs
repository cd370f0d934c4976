// Stand-in for the DevExpress query builder: one dialog with the SQL text and a grid of parameters
// (name, type, value or expression). On OK the SQL is run on the server inside a transaction that is
// rolled back, so its effects are not kept; a server error becomes SqlExecutionException.
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.DataAccess.Native.Sql.ConnectionProviders;
using DevExpress.DataAccess.Sql;
using System;
using System.ComponentModel;
using System.Data;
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
        public static bool AddQueryWithQueryBuilder(SqlDataSource dataSource, QueryBuilderEditQueryContext context)
        {
            var query = new CustomSqlQuery();
            if (!QueryBuilderForm.Edit(query, dataSource.ConnectionParameters))
                return false;
            dataSource.Queries.Add(query);
            return true;
        }

        public static bool EditQueryWithQueryBuilder(SqlQuery query, QueryBuilderEditQueryContext context) =>
            QueryBuilderForm.Edit((CustomSqlQuery)query, query.DataSource.ConnectionParameters);
    }

    public class QueryBuilderForm : Form
    {
        private static readonly Type[] ParameterTypes =
            { typeof(string), typeof(int), typeof(long), typeof(double), typeof(decimal), typeof(bool), typeof(DateTime) };

        private readonly TextBox _sql = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10) };
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Bottom, Height = 150, AutoGenerateColumns = false };
        private readonly DataTable _parameters = new DataTable();

        public QueryBuilderForm()
        {
            Text = "Kreator zapytania";
            ClientSize = new Size(600, 420);
            StartPosition = FormStartPosition.CenterParent;
            _parameters.Columns.Add("Name", typeof(string));
            _parameters.Columns.Add("Type", typeof(string)).DefaultValue = typeof(string).Name;
            _parameters.Columns.Add("Value", typeof(string));
            _parameters.Columns.Add("Expression", typeof(bool)).DefaultValue = false;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "Nazwa" });
            var typeColumn = new DataGridViewComboBoxColumn { DataPropertyName = "Type", HeaderText = "Typ" };
            typeColumn.Items.AddRange(ParameterTypes.Select(t => (object)t.Name).ToArray());
            _grid.Columns.Add(typeColumn);
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Value", HeaderText = "Wartość / wyrażenie", Width = 200 });
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "Expression", HeaderText = "Wyrażenie" });
            _grid.DataSource = _parameters;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            ok.Click += (s, e) => { if (Validate()) DialogResult = DialogResult.OK; };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.AddRange(new Control[] { _sql, _grid, buttons });
            CancelButton = cancel;
        }

        public string Sql { get => _sql.Text; set => _sql.Text = value; }
        public DataTable Parameters => _parameters;

        internal static bool Edit(CustomSqlQuery query, DataConnectionParametersBase connectionParameters)
        {
            using var form = new QueryBuilderForm { Sql = query.Sql };
            foreach (var p in query.Parameters)
                form._parameters.Rows.Add(p.Name, p.Type.Name,
                    p.Value is Expression e ? e.ExpressionString : Convert.ToString(p.Value), p.Value is Expression);

            if (form.ShowDialog() != DialogResult.OK)
                return false;

            var parameters = form.ReadParameters();
            Check(form.Sql, parameters, connectionParameters);
            query.Sql = form.Sql;
            query.Parameters.Clear();
            query.Parameters.AddRange(parameters);
            return true;
        }

        private new bool Validate()
        {
            _grid.EndEdit();
            bool valid = true;
            foreach (DataRow row in _parameters.Rows)
            {
                row.ClearErrors();
                try
                {
                    ReadParameter(row);
                }
                catch (Exception ex)
                {
                    row.RowError = ex.Message;
                    valid = false;
                }
            }
            return valid;
        }

        private QueryParameter[] ReadParameters() => _parameters.Rows.Cast<DataRow>().Select(ReadParameter).ToArray();

        private static QueryParameter ReadParameter(DataRow row)
        {
            var name = (row["Name"] as string)?.Trim().TrimStart('@');
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Parametr musi mieć nazwę");
            var type = ParameterTypes.First(t => t.Name == (string)row["Type"]);
            var text = row["Value"] as string ?? "";
            object value = (bool)row["Expression"]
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
