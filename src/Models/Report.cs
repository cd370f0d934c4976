/*
 * Holds a report's name, which is used as its file name, and its query text, which DXQueryHelper
 * parses as data-source XML.
 */
using System.Xml.Serialization;


namespace Lorvomex.Reports.SqlQueryEditor.Models
{
    public class Report
    {
        [XmlArray] private string fileName;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string Query;

        public Report(string name, string query)
        {
            fileName = name;
            Query = query;
        }
    }
}
