// Stand-in for the ISaGRAF 5 part of the workbench SDK and its code generator, which no registry
// serves: the interfaces that the add-in calls, plain classes that describe an ISaGRAF 5 library,
// and a generator that writes a small text file per call listing what it was given.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ISaGRAF.Acf.Control;
using ISaGRAF.Acf.Control.Iec61131;
using ISaGRAF.ISaGRAF5.Control.Iec61131;

namespace ISaGRAF.ISaGRAF5.Control.Iec61131
{
  public interface IIsa5Library : IAcfCamProject
  {
    string Moniker { get; }
    IList<IIsa5Configuration> Configurations { get; }
    object OnlineSessionManager { get; }
  }

  public interface IIsa5Configuration : IAcfConfiguration
  {
    IList<IIsa5Resource> Resources { get; }
  }

  public interface IIsa5Resource : IAcfResource
  {
    string FullName { get; }
  }

  public class Isa5Library : IIsa5Library
  {
    public string Name { get; set; }
    // Path of the library file
    public string Moniker { get; set; }
    public IList<IIsa5Configuration> Configurations { get; } = new List<IIsa5Configuration>();
    public object OnlineSessionManager { get; set; } = new DeviceManagement.Isa5TargetData();
  }//Class Isa5Library

  public class Isa5Configuration : IIsa5Configuration
  {
    public string Name { get; set; }
    public IList<IIsa5Resource> Resources { get; } = new List<IIsa5Resource>();
  }//Class Isa5Configuration

  public class Isa5Resource : AcfElement, IIsa5Resource
  {
    public string FullName { get; set; }
  }//Class Isa5Resource
}//Namespace ISaGRAF.ISaGRAF5.Control.Iec61131

namespace ISaGRAF.ISaGRAF5.DeviceManagement
{
  public interface IIsa5TargetData
  {
    void GenerateNetworkRoutingFile(IIsa5Configuration configuration, string path);
    void GenerateDeviceBinaryFiles(IIsa5Configuration configuration, string path, bool option);
    void GenerateSymbolTableFile(IIsa5Resource resource, string path);
  }

  // Stand-in for the workbench's code generator: one text file per call in path
  public class Isa5TargetData : IIsa5TargetData
  {
    public void GenerateNetworkRoutingFile(IIsa5Configuration configuration, string path)
    {
      File.WriteAllLines(Path.Combine(path, configuration.Name + ".routing"), configuration.Resources.Select(r => r.FullName));
    }

    public void GenerateDeviceBinaryFiles(IIsa5Configuration configuration, string path, bool option)
    {
      File.WriteAllLines(Path.Combine(path, configuration.Name + ".bin"), configuration.Resources.Select(r => r.FullName));
    }

    public void GenerateSymbolTableFile(IIsa5Resource resource, string path)
    {
      var pouVariables = resource.GetCollectionsItems<IAcfPou>()
        .SelectMany(p => p.GetCollectionsItems<IAcfVariable>().Select(v => p.Name + "." + v.Name));
      File.WriteAllLines(Path.Combine(path, resource.Name + ".sym"), resource.GetCollectionsItems<IAcfVariable>().Select(v => v.Name).Concat(pouVariables));
    }
  }//Class Isa5TargetData
}//Namespace ISaGRAF.ISaGRAF5.DeviceManagement
