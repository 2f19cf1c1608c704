/*
 * Compares two contract descriptions section by section and lists their differences as DiffBase
 * entries. Build fills one shared list with services first, then data descriptions, then enums, so
 * the output is grouped in that order. Each section, and each nested list of operations,
 * properties or enum members, is matched by name in the same way. An item found only on the first
 * side (x) is Extra, and one found only on the second side (y) is Missed. A matched pair that is
 * not Equal is reported as Changed, or at the top level is compared one level deeper.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class DiffBuilder
    {
        /// <summary>
        /// First side of the comparison; its unmatched items become Extra.
        /// </summary>
        private readonly XmlContractDescription x;
        /// <summary>
        /// Second side; its unmatched items become Missed.
        /// </summary>
        private readonly XmlContractDescription y;

        public DiffBase[] Build()
        {
            var result = new List<DiffBase>();
            ProcessServices(result, x, y);
            ProcessDatas(result, x, y);
            ProcessEnum(result, x, y);
            return result.ToArray();
        }

        private static void ProcessEnum(List<DiffBase> result, XmlContractDescription x, XmlContractDescription y){
            // A null collection counts as empty, and ToList makes a new list so matched items can
            // be removed without altering the description.
            var xEnums = x.Enums?.ToList() ?? new List<XmlEnumDescription>();
            var yEnums = y.Enums?.ToList() ?? new List<XmlEnumDescription>();

            foreach (var xEnum in xEnums){
                // Names must be unique on the y side: SingleOrDefault throws if two y enums share
                // a name, which aborts Build.
                var yEnum = yEnums.SingleOrDefault(t=> t.Name == xEnum.Name);
                if (yEnum == null){
                    result.Add(new EnumDiff(DiffOperation.Extra, xEnum)); continue;
                }
                // Removing the match leaves only unmatched y enums for the Missed loop below, and
                // a second x enum with the same name then finds nothing and is reported Extra.
                // Example: x holds A and B, y holds B and C, so A is Extra, B is compared, and C
                // is Missed.
                yEnums.Remove(yEnum);
                // Equal enums add nothing; unequal ones are compared member by member instead of
                // being reported whole.
                if (xEnum.Equals(yEnum)) continue;

                ProcessMember(result, xEnum, yEnum);
            }

            // Each y enum still in the list had no x counterpart by name.
            foreach (var yEnum in yEnums){
                result.Add(new EnumDiff(DiffOperation.Missed, yEnum));
            }
        }

        private static void ProcessMember(List<DiffBase> result, XmlEnumDescription xEnum, XmlEnumDescription yEnum){
            var xMembers = xEnum.Members?.ToList() ?? new List<XmlMemberDescription>();
            var yMembers = yEnum.Members?.ToList() ?? new List<XmlMemberDescription>();

            foreach (var xMember in xMembers){
                // Same name matching one level down; Changed and Missed entries are both tied to
                // xEnum, which has the same name as yEnum.
                var yMember = yMembers.SingleOrDefault(t=> t.Name == xMember.Name);
                if (yMember == null){
                    result.Add(new EnumMemberDiff(DiffOperation.Extra, xEnum, xMember)); continue;
                }
                yMembers.Remove(yMember);
                if (xMember.Equals(yMember)) continue;

                // A changed member is reported with its x-side value, so the EnumMemberDiff text
                // shows that side's Value.
                result.Add(new EnumMemberDiff(DiffOperation.Changed, xEnum, xMember));
            }

            foreach (var yMember in yMembers){
                result.Add(new EnumMemberDiff(DiffOperation.Missed, xEnum, yMember));
            }
        }

        /// <summary>
        /// Same pattern as ProcessEnum for data descriptions; unequal matches go on to
        /// ProcessProperties.
        /// </summary>
        private static void ProcessDatas(List<DiffBase> result, XmlContractDescription x, XmlContractDescription y){
            var xDatas = x.Datas?.ToList() ?? new List<XmlDataDescription>();
            var yDatas = y.Datas?.ToList() ?? new List<XmlDataDescription>();

            foreach (var xData in xDatas){
                var yData = yDatas.SingleOrDefault(t => t.Name == xData.Name);
                if (yData == null){
                    result.Add(new DataDiff(DiffOperation.Extra, xData)); continue;
                }
                yDatas.Remove(yData);
                if (xData.Equals(yData)) continue;

                ProcessProperties(result, xData, yData);
            }

            foreach (var yData in yDatas){
                result.Add(new DataDiff(DiffOperation.Missed, yData));
            }
        }

        private static void ProcessProperties(List<DiffBase> result, XmlDataDescription xData, XmlDataDescription yData){
            var xProperties = xData.Properties?.ToList() ?? new List<XmlPropertyDescription>();
            var yProperties = yData.Properties?.ToList() ?? new List<XmlPropertyDescription>();

            foreach (var xProperty in xProperties){
                var yProperty = yProperties.SingleOrDefault(t => t.Name == xProperty.Name);
                if (yProperty == null){
                    result.Add(new DataPropertyDiff(DiffOperation.Extra, xData, xProperty)); continue;
                }
                yProperties.Remove(yProperty);
                if (xProperty.Equals(yProperty)) continue;

                // Changed entries carry the x-side property.
                result.Add(new DataPropertyDiff(DiffOperation.Changed, xData, xProperty));
            }

            foreach (var yProperty in yProperties){
                result.Add(new DataPropertyDiff(DiffOperation.Missed, xData, yProperty));
            }
        }

        /// <summary>
        /// Same pattern for services; unequal matched services go on to ProcessOperations.
        /// </summary>
        private static void ProcessServices(List<DiffBase> result, XmlContractDescription x, XmlContractDescription y){
            var xServices = x.Services?.ToList() ?? new List<XmlServiceDescription>();
            var yServices = y.Services?.ToList() ?? new List<XmlServiceDescription>();

            foreach (var xService in xServices){
                var yService = yServices.SingleOrDefault(t => t.Name == xService.Name);
                if (yService == null){
                    result.Add(new ServiceDiff(DiffOperation.Extra, xService)); continue;
                }
                yServices.Remove(yService);
                if (xService.Equals(yService)) continue;

                ProcessOperations(result, xService, yService);
            }

            foreach (var yService in yServices){
                result.Add(new ServiceDiff(DiffOperation.Missed, yService));
            }
        }

        private static void ProcessOperations(List<DiffBase> result, XmlServiceDescription xService, XmlServiceDescription yService){
            var xOperations = xService.Operations?.ToList() ?? new List<XmlOperationDescription>();
            var yOperations = yService.Operations?.ToList() ?? new List<XmlOperationDescription>();

            foreach (var xOperation in xOperations){
                var yOperation = yOperations.SingleOrDefault(t => t.Name == xOperation.Name);
                if (yOperation == null){
                    result.Add(new ServiceOperationDiff(DiffOperation.Extra, xService, xOperation)); continue;
                }
                yOperations.Remove(yOperation);
                if (xOperation.Equals(yOperation)) continue;

                result.Add(new ServiceOperationDiff(DiffOperation.Changed, xService, xOperation));
            }

            foreach (var yOperation in yOperations){
                // Missed operations are tied to yService, while Changed ones above use xService;
                // both sides carry the same service name.
                result.Add(new ServiceOperationDiff(DiffOperation.Missed, yService, yOperation));
            }
        }

        public DiffBuilder(XmlContractDescription x, XmlContractDescription y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
