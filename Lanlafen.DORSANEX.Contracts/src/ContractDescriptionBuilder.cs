/*
 * Describes reflected .NET types as XmlContractDescription records and renders the result as a
 * string. BuildDescription sorts its service, data and enum lists by name into the description's
 * arrays, and BuildDescriptionString passes that result to
 * XmlDorsanexUtility.CreateStringFromXmlContent. The private builders turn a Type, MethodInfo,
 * PropertyInfo or ParameterInfo into description records. Each names types through BuildType and
 * sorts its child records by name, so the output does not depend on the order reflection returns
 * members in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// The class produce the xml description for a reflected service contract.
    /// </summary>
    public class ContractDescriptionBuilder
    {
        public string BuildDescriptionString()
        {
            return XmlDorsanexUtility<XmlContractDescription>.CreateStringFromXmlContent(BuildDescription());
        }

        public XmlContractDescription BuildDescription()
        {
            var services = new List<XmlServiceDescription>();
            var datas = new List<XmlDataDescription>();
            var enums = new List<XmlEnumDescription>();


            // Each array is sorted by Name with the default string comparer, because
            // XmlContractDescription.Equals compares arrays in sequence order, and unsorted input
            // would make equal contracts compare unequal.
            return new XmlContractDescription
            {
                Services = services.OrderBy(x => x.Name).ToArray(),
                Datas = datas.OrderBy(x => x.Name).ToArray(),
                Enums = enums.OrderBy(x => x.Name).ToArray()
            };
        }
        private XmlDataDescription BuildDataDescription(Type type)
        {
            var xmlData = new XmlDataDescription
            {
                Name = type.FullName
            };
            var properties = new List<XmlPropertyDescription>();

            foreach (var propInfo in type.GetProperties())
            {
                // Only public properties carrying DataMemberAttribute become property records; all
                // other properties on the type are skipped.
                if (propInfo.GetCustomAttributes(typeof (DataMemberAttribute), true).Any())
                {
                    var property = BuildPropertyDescription(propInfo);
                    properties.Add(property);
                }
            }

            xmlData.Properties = properties.OrderBy(x => x.Name).ToArray();

            return xmlData;
        }
        private XmlEnumDescription BuildEnumDescription(Type type)
        {
            var xmlEnumData = new XmlEnumDescription
            {
                Name = type.FullName
            };
            var members = new List<XmlMemberDescription>();

            foreach (var enumVal in Enum.GetValues(type))
            {
                // When two enum names share one value, GetValues yields that value twice while
                // GetName returns a single name, so the same field is examined for both entries.
                var enumName = Enum.GetName(type, enumVal);
                var fieldInfo = type.GetField(enumName);

                if (fieldInfo.GetCustomAttributes(typeof(EnumMemberAttribute), true).Any())
                {
                    // Convert.ToInt32 takes the member's underlying value; a member outside the
                    // int range throws OverflowException.
                    var member = BuildEnumMemberDescription(fieldInfo, Convert.ToInt32(enumVal));
                    members.Add(member);
                }
            }

            xmlEnumData.Members = members.OrderBy(x => x.Name).ToArray();

            return xmlEnumData;
        }
        private XmlMemberDescription BuildEnumMemberDescription(FieldInfo fieldInfo, int value)
        {
            return new XmlMemberDescription()
            {
                Name = fieldInfo.Name,
                Value = value
            };
        }
        private XmlPropertyDescription BuildPropertyDescription(PropertyInfo propertyInfo)
        {
            return new XmlPropertyDescription()
            {
                Name = propertyInfo.Name,
                Type = BuildType(propertyInfo.PropertyType)
            };
        }
        private XmlOperationDescription BuildOperationDescription(MethodInfo methodInfo)
        {
            var operationDescription = new XmlOperationDescription
                {
                    Name = methodInfo.Name,
                    Type = BuildType(methodInfo.ReturnType)
                };

            var parameters = new List<XmlOperationParameterDescription>();
            foreach (var parameterInfo in methodInfo.GetParameters())
            {
                var x = BuildParameterInfo(parameterInfo);
                parameters.Add(x);
            }

            // Parameters are sorted by name rather than kept in declaration order, so operations
            // whose parameters differ only in position produce equal descriptions.
            operationDescription.Parameters = parameters.OrderBy(x => x.Name).ToArray();

            return operationDescription;
        }
        private XmlOperationParameterDescription BuildParameterInfo(ParameterInfo parameterInfo)
        {
            return new XmlOperationParameterDescription
            {
                Name = parameterInfo.Name,
                Type = BuildType(parameterInfo.ParameterType)
            };
        }
        private string BuildType(Type type)
        {
            // Generic types are written with angle brackets instead of the CLR arity suffix, and
            // their arguments are handled by recursion. For example, Dictionary<string, List<int>>
            // yields
            // System.Collections.Generic.Dictionary<System.String,System.Collections.Generic.List<System.Int32>>.
            if (type.IsGenericType)
            {
                var definitionTypeName = type.GetGenericTypeDefinition().FullName;
                if (!string.IsNullOrEmpty(definitionTypeName) && definitionTypeName.Contains('`'))
                {
                    // Cuts at the first backtick, so System.Collections.Generic.List`1 becomes
                    // System.Collections.Generic.List.
                    definitionTypeName = definitionTypeName.Substring(0, definitionTypeName.IndexOf("`", StringComparison.Ordinal));
                }

                var arguments = type.GetGenericArguments().Select(BuildType).ToArray();
                var argumentsString = string.Join(",", arguments);

                return $"{definitionTypeName}<{argumentsString}>";
            }
            
            return type.FullName;
        }
    }
}
