/*
 * Exercises a reflection-driven Excel export of a business entity inside an NUnit fixture. The
 * test parses an XML mapping definition into column mappings and a property tree, loads the entity
 * type from the marketplace assembly by name, and fetches every record through the type's
 * Repository property and its parameterless GetAll method. It then builds an Aspose.Cells workbook
 * with a merged title row and one header cell per mapping, recording each mapping's column.
 * RenderPropertyValues walks each record along the property tree, recursing into nested objects,
 * and writes converted values into the columns the header pass assigned, so headers must be laid
 * out first.
 */
using Aspose.Cells;
using AlneDex.Entities.Marketplace;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Importexport;
using Fenlalio.CommonLibrary.Helpers;

namespace AlneDex.Tests.BusinessLayer.Test
{
   [TestFixture]
   public class ReflectionTests
    {
        #region "PRIVATE FIELDS"

        /// <summary>
        /// Used both to load the assembly and as the namespace prefix for the entity type name.
        /// </summary>
        private const string MarketplaceAssemblyName = "AlneDex.Entities.Marketplace";

        #endregion

        [Ignore("test")]
        public void LeadReflection()
        {
            ImpExpConfig config = new ImpExpConfig()
            {
                ObjectName = "Lead",
                KeyOwner = "Crm.Lead",
                Description = "Lead Export configuration",
                XmlDefinition = "<Mappings>    <Mapping IsUsedToMatch=\"true\" IsMandatory=\"false\">      <EntityPropertyName>FirstName</EntityPropertyName>      <ExternalColumnName>First Name</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"true\" IsMandatory=\"true\">      <EntityPropertyName>LastName</EntityPropertyName>      <ExternalColumnName>Last Name</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"true\" IsMandatory=\"false\">      <EntityPropertyName>NameTitle</EntityPropertyName>      <ExternalColumnName>Title</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"true\" IsMandatory=\"false\">      <EntityPropertyName>Title</EntityPropertyName>      <ExternalColumnName>Title</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"true\" IsMandatory=\"true\">      <EntityPropertyName>Status</EntityPropertyName>      <ExternalColumnName>Status</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"false\">      <EntityPropertyName>Rating</EntityPropertyName>      <ExternalColumnName>Rating</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"true\" IsMandatory=\"true\">      <EntityPropertyName>Company</EntityPropertyName>      <ExternalColumnName>Company</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"false\">      <EntityPropertyName>Website</EntityPropertyName>      <ExternalColumnName>Website</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"true\">      <EntityPropertyName>OwnerId</EntityPropertyName>      <ExternalColumnName>Owner Id</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"true\">      <EntityPropertyName>Owner.UserName</EntityPropertyName>      <ExternalColumnName>Owner</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"true\">      <EntityPropertyName>Contact.Address</EntityPropertyName>      <ExternalColumnName>Contact Address</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"false\">      <EntityPropertyName>Description</EntityPropertyName>      <ExternalColumnName>Description</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"false\">      <EntityPropertyName>Source</EntityPropertyName>      <ExternalColumnName>Source</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"false\">      <EntityPropertyName>Industry</EntityPropertyName>      <ExternalColumnName>Industry</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"false\">      <EntityPropertyName>AnnualRevenue</EntityPropertyName>      <ExternalColumnName>Annual Revenue</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"false\">      <EntityPropertyName>NumberOfEmployees</EntityPropertyName>      <ExternalColumnName>Number Of Employees</ExternalColumnName>    </Mapping>    <Mapping IsUsedToMatch=\"false\" IsMandatory=\"true\">      <EntityPropertyName>ContractNoticeUniqueIdentifier</EntityPropertyName>      <ExternalColumnName>Contract Notice Identifier</ExternalColumnName>    </Mapping>  </Mappings>"
            };
            // Both calls read the same XML: Mappings later drives the header columns and value
            // lookup, while EntityProperties is the tree RenderPropertyValues walks.
            ImpExpConfigMapping.ConvertFromXml(config.XmlDefinition, config.Mappings);
            ImpExpConfigEntityProperty.ConvertFromXml(config.XmlDefinition, config.EntityProperties);

            // dynamically load the business entity type
            Assembly asm = Assembly.Load(MarketplaceAssemblyName);

            // With KeyOwner "Crm.Lead" the full name is "AlneDex.Entities.Marketplace.Crm.Lead";
            // if no such type exists the whole export is skipped and only the final assertion
            // runs.
            Type entityType = asm.GetType(MarketplaceAssemblyName + "." + config.KeyOwner);

            if (entityType != null)
            {
                object o = Activator.CreateInstance(entityType);

                // FlattenHierarchy together with Static lets a public static Repository declared
                // on a base class be found as well as an instance property.
                PropertyInfo propInfo = entityType.GetProperty("Repository",
                       BindingFlags.Static | BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);

                Type repositoryType = propInfo.PropertyType;

                // Type.EmptyTypes selects the GetAll overload that takes no parameters.
                MethodInfo methodAll = repositoryType.GetMethod("GetAll", Type.EmptyTypes);

                MethodInfo methodInfo = propInfo.GetGetMethod();

                methodInfo.Invoke(o, null);

                // The object returned by the Repository getter is the target on which GetAll is
                // invoked next.
                object repoResponse = methodInfo.Invoke(o, null);

                var data = methodAll.Invoke(repoResponse, null);
                #region "EXCEL EXPORT"

                StyleFlag actualStyleFlag = new StyleFlag();

                const int mainTitleCol = 1;
                const int mainTitleRow = 1;

                int mainTitleSpanCols = 20;

                // Names longer than 21 characters are cut to 18 plus "...", so a 25-character name
                // becomes a 21-character sheet title.
                string title = config.ObjectName.Length > 21 ? config.ObjectName.Substring(0, 18) + "..." : config.ObjectName;

                int rowIndex = mainTitleRow;
                int columnIndex = mainTitleCol;

                // Aspose.Cells indices are zero-based, so the title sits on the second row,
                // headers four rows below it at index 5 and data from index 6.
                int headerRowIndex = rowIndex + 4;
                int headerColumnIndex = columnIndex;

                int exportRowIndex = headerRowIndex + 1;
                int exportColumnIndex = headerColumnIndex;

                Workbook wb = new Workbook();

                ExcelHelper.AddBaseExcelStylesToWorkBook(wb);

                Worksheet ws = wb.Worksheets.Add(title);

                Cells cells = ws.Cells;
               

                actualStyleFlag.All = true;


                cells[mainTitleRow, mainTitleCol].PutValue(config.ObjectName);
                cells[mainTitleRow, mainTitleCol].SetStyle(wb.Styles["MainTitle"]);
                // The title cell is merged across 20 columns on a single row.
                cells.Merge(mainTitleRow, mainTitleCol, 1, mainTitleSpanCols);
                ws.AutoFitRow(mainTitleRow);
                Aspose.Cells.Style st = cells[mainTitleRow, mainTitleCol].GetStyle();
                st.IsLocked = true;
                cells[mainTitleRow, mainTitleCol].SetStyle(st);

                // Mappings get consecutive columns from index 1 in list order; a repeated
                // ExternalColumnName such as "Title" still gets its own column.
                foreach (ImpExpConfigMapping headerMapping in config.Mappings)
                {

                    cells[headerRowIndex, headerColumnIndex].PutValue(headerMapping.ExternalColumnName);
                    cells[headerRowIndex, headerColumnIndex].SetStyle(wb.Styles["HeaderStyle"]);

                    // RenderPropertyValues reads this position to place each value, so this loop
                    // has to finish before any row is rendered.
                    headerMapping.ExternalColumnPosition = headerColumnIndex;

                    headerColumnIndex++;
                }

                // Each item GetAll returns must be a BaseEntity, otherwise the foreach cast throws
                // an InvalidCastException.
                foreach (BaseEntity row in (System.Collections.IEnumerable)data)
                {
                    RenderPropertyValues("", row, exportRowIndex, config.Mappings, config.EntityProperties, cells);
                    exportRowIndex++;
                }
                #endregion
            }
          
            // The assertion always holds, so the test only fails if an exception is thrown along
            // the way.
            Assert.AreEqual(0, 0);
        }

        /// <summary>
        /// Renders the property values recursively.
        /// </summary>
        /// <param name="parentObjectName">Name of the parent object.</param>
        /// <param name="obj">The object.</param>
        /// <param name="exportRowIndex">Index of the export row.</param>
        /// <param name="mappings">The mappings.</param>
        /// <param name="propertiesTree">The properties tree.</param>
        private void RenderPropertyValues(string parentObjectName, object obj, int exportRowIndex, EntityList<ImpExpConfigMapping> mappings, EntityList<ImpExpConfigEntityProperty> propertiesTree, Aspose.Cells.Cells cells)
        {
            // These locals are reused across loop iterations rather than declared per property.
            Type propType = null;
            object propObj = null;
            ImpExpConfigMapping mapping = null;

            foreach (ImpExpConfigEntityProperty entityProperty in propertiesTree)
            {
                // Properties named in the tree but absent as public instance properties on the
                // object are skipped.
                PropertyInfo propertyInfo = obj.GetType().GetProperty(entityProperty.PropertyName, BindingFlags.Public
                               | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    // Reference types other than string and non-generic types count as nested
                    // objects; value types, strings and generic types such as collections are
                    // treated as leaf values.
                    if (propertyInfo.PropertyType.IsClass && propertyInfo.PropertyType != typeof(string) && !propertyInfo.PropertyType.IsGenericType)
                    {
                        propType = propertyInfo.PropertyType;
                        // A null nested object is replaced by a new instance made with its
                        // parameterless constructor and stored on the parent, so the recursion
                        // always has an object to walk.
                        if (propertyInfo.GetValue(obj, null) == null)
                        {
                            // using reflection create instance of propType...later assign it to propertyInfo of obj...
                            propObj = Activator.CreateInstance(propType);
                            // Raise EntityLoaded for the specific object..
                            propertyInfo.SetValue(obj, propObj, null);
                            MethodInfo methodInfo = propertyInfo.GetGetMethod();
                            methodInfo.Invoke(obj, null);
                        }
                        else
                        {
                            propObj = propertyInfo.GetValue(obj, null);
                        }
                        // The prefix grows with the property path, so inside Owner the leaf
                        // UserName is matched as "Owner.UserName", and the child list of this tree
                        // node drives the next level.
                        RenderPropertyValues(parentObjectName + propertyInfo.Name + ".", propObj, exportRowIndex, mappings, entityProperty.ObjectPropertiesList, cells);
                    }
                    else
                    {
                        // The match ignores case and Find returns the first mapping with that
                        // path; properties with no mapping produce no cell.
                        mapping = mappings.Find(o => string.Equals(o.EntityPropertyName, parentObjectName + propertyInfo.Name, StringComparison.CurrentCultureIgnoreCase));
                        if (mapping != null)
                        {
                            object parseObj = propertyInfo.GetValue(obj, null);
                            // A null value leaves the cell untouched rather than writing an empty
                            // string.
                            if (parseObj != null)
                            {
                                if (parseObj.GetType() == typeof(string))
                                {
                                    // A string is written as it is.
                                }
                                else if (parseObj.GetType() == typeof(DateTime))
                                {
                                    DateTime res;
                                    // The DateTime is formatted with the round-trip "o" pattern
                                    // and parsed back with RoundtripKind, keeping its Kind; if
                                    // parsing fails the cell gets an empty string.
                                    if (DateTime.TryParse(((DateTime)parseObj).ToString("o"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out res))
                                    {
                                        parseObj = res;
                                    }
                                    else
                                    {
                                        parseObj = null;
                                    }
                                }
                                else if (parseObj.GetType() == typeof(int) || parseObj.GetType() == typeof(Int16) || parseObj.GetType() == typeof(Int64))
                                {
                                    Int64 res;
                                    // int, Int16 and Int64 values are all written as Int64 after a
                                    // round trip through their string form.
                                    if (Int64.TryParse(parseObj.ToString(), out res))
                                    {
                                        parseObj = res;
                                    }
                                    else
                                    {
                                        parseObj = null;
                                    }
                                }
                                else if (parseObj.GetType() == typeof(decimal))
                                {
                                    decimal res;
                                    // The decimal goes through ToString and TryParse with the
                                    // current culture on both sides.
                                    if (decimal.TryParse(parseObj.ToString(), out res))
                                    {
                                        parseObj = res;
                                    }
                                    else
                                    {
                                        parseObj = null;
                                    }
                                }
                                else if (parseObj.GetType().BaseType == typeof(Enum))
                                {
                                    parseObj = parseObj.ToString();
                                }
                                // ExternalColumnPosition is nullable and set only in the header
                                // loop; Value throws if a mapping was never positioned. A failed
                                // conversion writes an empty string.
                                cells[exportRowIndex, mapping.ExternalColumnPosition.Value].PutValue(parseObj != null ? parseObj : "");
                                // Set Cell value...
                            }
                        }
                    }
                }
            }
        }
    }
    }
