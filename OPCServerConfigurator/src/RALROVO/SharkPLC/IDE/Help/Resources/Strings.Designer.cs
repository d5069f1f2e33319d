namespace RALROVO.SharkPLC.IDE.Help.Resources
{
  /// <summary>
  /// Vrací texty pokryty pouze ToolTip a další jednoduché texty v místech, kde není nutný překlad vrací zakódovaný text pro jednotlivé jazyky
  /// </summary>
  public static class Strings
  {
    public static string ReleaseNotesColon
    {
      get { return "Release Notes:"; }
    }

    public static string LoadedModulesColon
    {
      get { return "Loaded Modules:"; }
    }

    public static string ReleaseNotes
    {
      get { return "Release Notes"; }
    }

    public static string LoadedModules
    {
      get { return "Loaded Modules"; }
    }

    public static string Licenses
    {
      get { return "Licenses"; }
    }

    public static string AuthorColon
    {
      get { return "Author:"; }
    }

    public static string AuthorCompany
    {
      get { return "Example Control Systems"; }
    }

    public static System.Uri AuthorHttpUriFull
    {
      get { return new System.Uri("http://vendor.example/"); }
    }


    public static string AuthorHttpUri
    {
      get { return "http://vendor.example/"; }
    }


    public static System.Uri AuthorMailUriFull
    {
      get { return new System.Uri("mailto:support@vendor.example"); }
    }


    public static string AuthorMailUri
    {
      get { return "support@vendor.example"; }
    }
  

    public static string DistributorColon
    {
      get { return "Distributor:"; }
    }

    public static string DistributorCompany
    {
      get { return "Example Control Systems"; }
    }

    public static System.Uri DistributorHttpUriFull
    {
      get { return new System.Uri("http://vendor.example/"); }
    }


    public static string DistributorHttpUri
    {
      get { return "http://vendor.example/"; }
    }


    public static System.Uri DistributorMailUriFull
    {
      get { return new System.Uri("mailto:support@vendor.example"); }
    }


    public static string DistributorMailUri
    {
      get { return "support@vendor.example"; }
    }
  }
}
