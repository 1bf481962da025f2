using System;
using System.Runtime.CompilerServices;

namespace ngiobAddin
{
  /// <summary>
  /// Decodes the build timestamp from the assembly version, computed once when the class is first
  /// used.
  /// </summary>
  static class AssemblyCreationDate
  {
    // Make Properties accessible to plugin
    /// <summary>
    /// Get Assembly Creation Date
    /// </summary>
    public static readonly System.DateTime Value = GetDateTime();

    #region "PRIVATE FUNCTIONS"
    /// <summary>
    /// Function to generate Timestamp
    /// </summary>
    /// <returns>Value Timestamp as DateTime</returns>
    static System.DateTime GetDateTime()
    {
      var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

      // Build counts days from 2000-01-01 and Revision counts two-second steps. Example: Build 100
      // and Revision 1800 give 2000-04-10 01:00:00.
      DateTime Created = new DateTime(2000, 1, 1);
      Created = Created.AddDays(version.Build);
      return Created.AddSeconds(version.Revision * 2);
    }//Function GetDateTime
    #endregion

  }//Class AssemblyCreationDate
}//Namespace
