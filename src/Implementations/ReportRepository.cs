/*
 * Persists reports as text files in a fixed folder under the user's Documents directory, one file
 * per Report. Each file is named FileName plus ".sql" and holds Report.Query verbatim. Every
 * operation resolves the path through GetFileName, which goes through GetDirectory and so creates
 * the folder on first use. Add refuses an existing file, while Update and Remove require one.
 */
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using Lorvomex.Reports.SqlQueryEditor.Models;
using Lorvomex.Reports.SqlQueryEditor.WinForms.Properties;


namespace Lorvomex.Reports.SqlQueryEditor.Implementations
{

    public class ReportRepository : IReportRepository
    {
      string MyDocumentsPath
      {
      get 
        {
          return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }
      }

      const string extension = ".sql";


      string SavePath
      {
      get 
        {
        return $"{MyDocumentsPath}\\Fabrikam\\SQLQueries";
        }
      }

      string GetDirectory()
      {
        if (!Directory.Exists(SavePath))
        {
          Directory.CreateDirectory(SavePath);
        }
        return SavePath;
      }

      string GetFileName(Report report)
      {
        // For a FileName of "Sales" this joins the save folder with "Sales" and then appends
        // ".sql", giving ...\SQLQueries\Sales.sql.
        return Path.Combine(GetDirectory(), report.FileName) + extension;
      }

      bool ReportExist(Report report)
      {
        return File.Exists(GetFileName(report));
      }

      public void Add(Report report)
      {
        if (ReportExist(report))
        {
          throw new ArgumentException(Resources.FILE_ALREADY_EXIST);
        }

        File.WriteAllText(GetFileName(report), contents: report.Query);
      }

      public IList<Report> GetList()
      {
        List<Report> list = new List<Report>();
        string[] files = Directory.GetFiles(GetDirectory(), "*" + extension);
        foreach (string f in files)
        {
        // The name comes back without the extension, so a loaded Report maps to the same file when
        // it is saved again.
        list.Add(new Report(
            Path.GetFileNameWithoutExtension(f),
            File.ReadAllText(f)
            ));
        }
        return list;
      }

      public void Remove(Report report)
      {
        if (!ReportExist(report))
        {
          throw new FileNotFoundException();
        }

        File.Delete(GetFileName(report));
      }

      public void Update(Report report)
      {
        if (!ReportExist(report))
        {
          throw new FileNotFoundException();
        }
        File.WriteAllText(GetFileName(report), report.Query);
      }
    }
}
