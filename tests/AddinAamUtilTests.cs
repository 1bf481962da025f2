/*
 * Tests AddinAamUtil and AddinDteUtil against the shared library from
 * Program.DescribeLibrary("/hcc2", "Lib"), whose configurations are "LibConfig1" and "LibConfig2".
 * Each holds one resource with a variable "Speed" and a POU "Main" that holds "Count". Select
 * builds a selection on the first configuration and its first resource, paired with whichever CAM
 * project the test passes in.
 */
using System.Linq;
using Example;
using ISaGRAF.Acf.Control;
using ISaGRAF.Acf.Control.Iec61131;
using ISaGRAF.ISaGRAF5.Control.Iec61131;
using ngiobAddin.ISaGRAF.workbench;
using Xunit;

namespace ngiobAddin.Tests
{
  public class AddinAamUtilTests
  {
    /// <summary>
    /// A CAM project that is not an IIsa5Library; the path helpers are expected to return empty
    /// strings for it, just as they do for a null selection.
    /// </summary>
    class OtherLibrary : IAcfCamProject
    {
      public string Name { get { return "Other"; } }
    }

    static readonly Isa5Library Library = Program.DescribeLibrary("/hcc2", "Lib");

    static AcfSelection Select(IAcfCamProject camProject)
    {
      var configuration = Library.Configurations[0];
      return new AcfSelection { CamProject = camProject, Configuration = configuration, Resource = configuration.Resources[0] };
    }

    [Fact]
    public void SelectionPaths()
    {
      var selection = Select(Library);
      Assert.Equal("/hcc2/Lib", AddinAamUtil.GetProjectFullPath(selection));
      // The expected paths append the configuration and resource names with backslashes, even
      // though the project path uses '/'.
      Assert.Equal("/hcc2/Lib\\LibConfig1", AddinAamUtil.GetConfigurationFullPath(selection));
      Assert.Equal("/hcc2/Lib\\LibConfig1\\LibResource1", AddinAamUtil.GetResourceFullPath(selection));

      foreach (var none in new[] { null, Select(new OtherLibrary()) })
      {
        Assert.Equal(string.Empty, AddinAamUtil.GetProjectFullPath(none));
        Assert.Equal(string.Empty, AddinAamUtil.GetConfigurationFullPath(none));
        Assert.Equal(string.Empty, AddinAamUtil.GetResourceFullPath(none));
      }
    }

    [Fact]
    public void GetIAcfVariable()
    {
      var selection = Select(Library);
      var resource = (Isa5Resource)selection.Resource;
      var pou = resource.GetCollectionsItems<AcfPou>().Single();

      // Items[0] is "Speed" in the resource and "Count" in "Main", in the order DescribeLibrary
      // adds them.
      Assert.Same(resource.Items[0], AddinAamUtil.GetIAcfVariable(selection, "Speed", "LibResource1"));
      // A name carrying an "@2" suffix is still expected to find "Count" when the scope is the POU
      // "Main".
      Assert.Same(pou.Items[0], AddinAamUtil.GetIAcfVariable(selection, "Count@2", "Main"));
      Assert.Null(AddinAamUtil.GetIAcfVariable(selection, "Unknown", "LibResource1"));
      Assert.Null(AddinAamUtil.GetIAcfVariable(selection, "Count", "NoSuchPou"));
    }

    [Fact]
    public void CreateNewGuid()
    {
      string guid = AddinDteUtil.CreateNewGuid();
      // Expects a lowercase GUID in braces, and a different one on each call.
      Assert.Matches("^\\{[0-9a-f]{8}(-[0-9a-f]{4}){3}-[0-9a-f]{12}\\}$", guid);
      Assert.NotEqual(guid, AddinDteUtil.CreateNewGuid());
    }
  }//Class AddinAamUtilTests
}//Namespace ngiobAddin.Tests
