// Stand-in for the ISaGRAF workbench SDK (ISaGRAF.Acf.*), which no registry serves: the
// interfaces that the add-in calls, with only those members, and plain classes with which a
// host or a test describes a workbench project.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ISaGRAF.Acf.Control;

namespace ISaGRAF.Acf.Core.Authoring
{
  // Asked for as a service by its GUID
  [Guid("5b3f6e2a-8c1d-4f7e-9a20-3d6b1c4e7f10")]
  public interface IAcfSolution
  {
    IList<IAcfProject> Projects { get; }
  }

  public interface IAcfProject
  {
    string ProjectFolder { get; }
    IAcfCamProject CamProject { get; }
  }

  public class AcfSolution : IAcfSolution
  {
    public IList<IAcfProject> Projects { get; } = new List<IAcfProject>();
  }//Class AcfSolution

  public class AcfProject : IAcfProject
  {
    public string ProjectFolder { get; set; }
    public IAcfCamProject CamProject { get; set; }
  }//Class AcfProject
}//Namespace ISaGRAF.Acf.Core.Authoring

namespace ISaGRAF.Acf.Control
{
  public interface IAcfCamProject
  {
    string Name { get; }
  }

  public interface IAcfSelection
  {
    IAcfCamProject CamProject { get; }
    Iec61131.IAcfConfiguration Configuration { get; }
    Iec61131.IAcfResource Resource { get; }
  }

  public class AcfSelection : IAcfSelection
  {
    public IAcfCamProject CamProject { get; set; }
    public Iec61131.IAcfConfiguration Configuration { get; set; }
    public Iec61131.IAcfResource Resource { get; set; }
  }//Class AcfSelection
}//Namespace ISaGRAF.Acf.Control

namespace ISaGRAF.Acf.Control.Iec61131
{
  public interface IAcfConfiguration
  {
    string Name { get; }
  }

  public interface IAcfResource
  {
    string Name { get; }
    IEnumerable<T> GetCollectionsItems<T>();
  }

  public interface IAcfPou
  {
    string Name { get; }
    IEnumerable<T> GetCollectionsItems<T>();
  }

  public interface IAcfVariable
  {
    string Name { get; }
  }

  // A named element and the items it holds (POUs, variables)
  public class AcfElement
  {
    public string Name { get; set; }
    public List<object> Items { get; } = new List<object>();

    public IEnumerable<T> GetCollectionsItems<T>()
    {
      return Items.OfType<T>();
    }
  }//Class AcfElement

  public class AcfPou : AcfElement, IAcfPou { }

  public class AcfVariable : AcfElement, IAcfVariable { }
}//Namespace ISaGRAF.Acf.Control.Iec61131

// Named by the add-in's usings; it holds nothing that the add-in calls
namespace ISaGRAF.Acf.Control.Fieldbus
{
  static class Placeholder { }
}//Namespace ISaGRAF.Acf.Control.Fieldbus
