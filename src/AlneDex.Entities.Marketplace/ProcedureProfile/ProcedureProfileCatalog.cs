using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace AlneDex.Entities.Marketplace.ProcedureProfile
{
    /// <summary>
    /// The definition of a procedure profile: its steps in order, read from the data file
    /// ProcedureProfiles.xml that ships in this assembly.
    /// </summary>
    public class ProcedureProfileCatalog
    {
        public string UniqueName { get; private set; }

        public List<ProcedureProfileStep> Steps { get; private set; }

        /// <summary>
        /// The profile of that name, or null when there is none.
        /// </summary>
        public static ProcedureProfileCatalog GetCatalog(string uniqueName)
        {
            using (Stream stream = typeof(ProcedureProfileCatalog).Assembly.GetManifestResourceStream("ProcedureProfiles.xml"))
            {
                XElement profile = XElement.Load(stream).Elements("ProcedureProfile")
                    .FirstOrDefault(element => (string)element.Attribute("UniqueName") == uniqueName);
                if (profile == null)
                {
                    return null;
                }
                return new ProcedureProfileCatalog
                {
                    UniqueName = uniqueName,
                    Steps = profile.Elements("Step").Select(step => new ProcedureProfileStep
                    {
                        DocUniqueName = (string)step.Attribute("DocUniqueName"),
                        Options = step.Elements("Option").Select(option => new ProcedureProfileOption
                        {
                            Name = (string)option.Attribute("Name"),
                            NextDocUniqueName = (string)option.Attribute("NextStep")
                        }).ToList()
                    }).ToList()
                };
            }
        }
    }

    /// <summary>
    /// A step of a profile: the document it edits and the options that leave it.
    /// </summary>
    public class ProcedureProfileStep
    {
        public string DocUniqueName { get; set; }

        public List<ProcedureProfileOption> Options { get; set; }
    }

    /// <summary>
    /// An option of a step, and the document of the step it leads to (none at the end).
    /// </summary>
    public class ProcedureProfileOption
    {
        public string Name { get; set; }

        public string NextDocUniqueName { get; set; }
    }

    /// <summary>
    /// Where an instance stands: its PPI, the document of its step, and the option executed there.
    /// </summary>
    public class StepMetaData
    {
        public string PPI { get; set; }

        public string DocUniqueName { get; set; }

        public string ExecutedOptionName { get; set; }
    }
}
