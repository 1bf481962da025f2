// Stand-in for WPF's PresentationFramework, which Mono lacks: Visual Studio's ThreadHelper reads
// Application.Current, and no WPF application runs in this host.
namespace System.Windows
{
  public class Application
  {
    public static Application Current
    {
      // Always null in this stub; WPF gives the running Application, if one exists.
      get { return null; }
    }
  }//Class Application
}//Namespace System.Windows
