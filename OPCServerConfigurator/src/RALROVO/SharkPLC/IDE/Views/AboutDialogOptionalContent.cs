/*
 * Gathers the data an about dialog shows. The constructor runs three loaders in turn: first module
 * names and versions, from assembly files in the application folder; then release notes with a
 * version; then licence text. The last two read embedded pack resources. Each resource loader
 * tries one resource and, if that load fails, tries a second. A failed load leaves its texts empty
 * instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Resources;
using System.Reflection;


using RALROVO.SharkPLC.IDE.Help.Resources;

namespace RALROVO.SharkPLC.IDE.Views
{
  public class AboutDialogOptionalContent
  {
    #region Constants

    public const string RELEASENOTES_FILENAME = "Release Notes.txt";
    /// <summary>
    /// Prefix of the quoted release-notes line that carries the version.
    /// </summary>
    public const string VERSION_PARAMETER = "Version:";

    #endregion

    #region Properties

    /// <summary>
    /// Anonymous objects with Name and Version, one per assembly that loaded; typed as object[]
    /// because the element type is anonymous.
    /// </summary>
    public object[] Modules { get; private set; }
    public string ReleaseNotes { get; private set; }
    public string Version { get; private set; }
    public string Licences { get; private set; }

    #endregion

    #region Constructors

    public AboutDialogOptionalContent()
    {
      InitializeModules();
      InitializeReleaseNotes();
      InitializeLicences();
    }

    #endregion

    #region Private Methods

    private void InitializeLicences()
    {
      // The culture code becomes part of the resource name, as Licenses.<culture>.txt;
      // DEFAULTCULTURE names the resource tried when the first load fails.
      const string CS = "cs-CZ";
      const string DEFAULTCULTURE = CS;

      // Načtení souboru pro regionální nastavení
      Uri uriCulture = new Uri(@"pack://application:,,,/OPCServerConfigurator;component/Resources/Licenses/Licenses." + CS + ".txt");

      // Načtení souboru pro výchozí regionální nastavení
      Uri uriDefault = new Uri(@"pack://application:,,,/OPCServerConfigurator;component/Resources/Licenses/Licenses." + DEFAULTCULTURE + ".txt");

      // Získání souborů
      if (!GetLicences(uriCulture))
        GetLicences(uriDefault);
    }

    /// <summary>
    /// Skips lines starting with # and turns each tab into two spaces. On success it sets Licences
    /// and returns true; any exception, such as a missing resource, sets it empty and returns
    /// false.
    /// </summary>
    private bool GetLicences(Uri uri)
    {
      try
      {
        StreamResourceInfo info = Application.GetResourceStream(uri);
        StringBuilder licences = new StringBuilder();

        using (System.IO.StreamReader reader = new System.IO.StreamReader(info.Stream))
        {
          while (!reader.EndOfStream)
          {
            string line = reader.ReadLine();

            if (line.StartsWith("#"))
              continue;

            line = line.Replace("\t", "  ");
            licences.AppendLine(line);
          }

          Licences = licences.ToString();
          return true;
        }
      }
      catch
      {
        Licences = string.Empty;
        return false;
      }
    }

    private void InitializeReleaseNotes()
    {
      const string CS = "cs-CZ";
      const string DEFAULTCULTURE = CS;

      // Načtení souboru pro regionální nastavení
      Uri uriCulture = new Uri(@"pack://application:,,,/OPCServerConfigurator;component/Resources/ReleaseNotesFiles/ReleaseNotes." + CS + ".txt");

      // Načtení souboru pro výchozí regionální nastavení
      Uri uriDefault = new Uri(@"pack://application:,,,/OPCServerConfigurator;component/Resources/ReleaseNotesFiles/ReleaseNotes." + DEFAULTCULTURE + ".txt");

      // Získání souborů
      if (!GetReleaseNotesAndVersion(uriCulture))
        GetReleaseNotesAndVersion(uriDefault);
    }

    /// <summary>
    /// Uses the same scan as GetLicences, but a line wrapped in double quotes is a directive, not
    /// text. Quoted lines without the Version: prefix are dropped, and all other lines go into
    /// ReleaseNotes.
    /// </summary>
    private bool GetReleaseNotesAndVersion(Uri uri)
    {
      try
      {
        StreamResourceInfo info = Application.GetResourceStream(uri);
        StringBuilder notes = new StringBuilder();


        using (System.IO.StreamReader reader = new System.IO.StreamReader(info.Stream))
        {
          while (!reader.EndOfStream)
          {
            string line = reader.ReadLine();

            if (line.StartsWith("#"))
              continue;

            if (line.StartsWith("\"") && line.EndsWith("\""))
            {

              // Strips the first and last characters. A line that is a single quote character
              // passes both checks and gives length -1 here, which throws and ends in the failure
              // branch.
              string notesLine = line.Substring(1, line.Length - 2);
              if (notesLine.StartsWith(VERSION_PARAMETER))
              {
                // Example: the line "Version: 2.0.1" loses its quotes, then its 8-character
                // prefix, and the trim leaves 2.0.1. If several such lines appear, the last one
                // wins.
                this.Version = notesLine.Substring(VERSION_PARAMETER.Length, notesLine.Length - VERSION_PARAMETER.Length).Trim();
              }
            }
            else
            {
              line = line.Replace("\t", "  ");
              notes.AppendLine(line);
            }
          }

          ReleaseNotes = notes.ToString();
          return true;
        }
      }
      catch
      {
        ReleaseNotes = string.Empty;
        // Version is cleared too, so a read that fails partway leaves no version from the partial
        // read.
        Version = string.Empty;
        return false;
      }
    }

    /// <summary>
    /// Each DLL or EXE is loaded from the application folder, not the current working directory.
    /// </summary>
    private void InitializeModules()
    {
      string[] targets = new[] {
        "NSPluginNet4.dll",
        "uaPLUS.Net4.exe",
        "RALROVO.Drivers.SscpClient.dll",// SSCP
        "DANSrv.exe",
        };

      try
      {
        var modules = targets.
          Select(s =>
          {
            try
            {
              // A missing or unloadable file throws here. The catch maps it to null and the Where
              // below drops it.
              Assembly asm = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, s));

              return new { Name = asm.GetName(), Version = asm.GetName().Version };
            }
            catch { }

            return null;
          }).
          Where(i => i != null).ToArray();

        this.Modules = modules;
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Returns the attribute of type T applied to the assembly, or null when none is applied.
    /// </summary>
    public T GetAttribute<T>(Assembly asm) where T : Attribute
    {
      return (T)Attribute.GetCustomAttribute(asm, typeof(T));
    }

    #endregion
  }
}
