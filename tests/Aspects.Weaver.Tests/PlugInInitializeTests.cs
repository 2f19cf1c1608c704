using System.ComponentModel;
using System.Reflection;
using Lanlafen.Aspects;
using Lanlafen.Aspects.Weaver;
using LicenseManagement;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Extensibility;
using Xunit;

namespace Aspects.Weaver.Tests
{
    /// <summary>
    /// The weaver host's part: a project over a module that references the aspects runtime, with the
    /// plug-in added to it, which initializes the plug-in.
    /// </summary>
    public class PlugInInitializeTests
    {
        [Fact]
        public void InitializeEndsAtTheLicenceRefusalAndBindsNoWeaver()
        {
            ModuleDeclaration module = new ModuleDeclaration(new AssemblyName("Sample.Entities"));
            module.AssemblyRefs.Add(new AssemblyRefDeclaration(module, typeof(ImplementConstructor).Assembly.GetName()));
            Project project = new Project(module);
            PlugIn plugIn = new PlugIn();

            // The project is neither the vendor's nor a partner's, so the validator reads the installed
            // licence; the protector's licence provider refuses its reader before any licence is read.
            LicenseException refusal = Assert.Throws<LicenseException>(() => project.AddTask(plugIn));

            Assert.Equal(typeof(LicenseHandler), refusal.LicensedType);
            Assert.Equal(0, plugIn.AspectWeaverCount);
            Assert.Null(plugIn.GetAspectWeaverType(typeof(ImplementConstructor)));
        }
    }
}
