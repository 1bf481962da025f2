// Stand-in for the workbench's output window (ISaGRAF.Acf.VsxBase.Utility.VsOutput): keeps each
// pane's text and writes each line to the console.
using System;
using System.Collections.Generic;
using System.Text;

namespace ISaGRAF.Acf.VsxBase.Utility
{
  public static class VsOutput
  {
    static readonly Dictionary<string, StringBuilder> panes = new Dictionary<string, StringBuilder>();

    public static void PrintToOutputWindow(string text, string pane)
    {
      Console.WriteLine("[" + pane + "] " + text);
      Pane(pane).AppendLine(text);
    }

    public static void ClearOutputWindow(string pane)
    {
      Pane(pane).Clear();
    }

    public static string GetOutputWindowText(string pane)
    {
      return Pane(pane).ToString();
    }

    static StringBuilder Pane(string pane)
    {
      if (!panes.ContainsKey(pane))
        panes[pane] = new StringBuilder();
      return panes[pane];
    }
  }//Class VsOutput
}//Namespace ISaGRAF.Acf.VsxBase.Utility
