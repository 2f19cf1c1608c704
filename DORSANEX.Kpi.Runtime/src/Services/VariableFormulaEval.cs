/*
 * Holds one configured variable ready for evaluation. A derived value is parsed at construction
 * and always gets an Expression; when parsing fails, that Expression is a NaN constant and the
 * error is kept in ParsingException. A basic value has a null Expression and is never required,
 * and evaluators use the null Expression to tell the two kinds apart.
 */
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Parsing;
using System;

namespace DORSANEX.Kpi.Services
{
    internal class VariableFormulaEval
    {
        public string Name { get; }
        public IExpression Expression { get; }
        public long Id { get; }
        public bool Required { get; }
        public Exception ParsingException { get; }
        public bool HasEquipmentDependencies { get; }

        public VariableFormulaEval(ValueDescription description, bool required, ExpressionsParser parser)
        {
            this.Id = description.Id;
            this.Name = description.Name;
            try
            {
                var derivedValue = new DerivedValueConfiguration(description.Name, description.Content);
                // If DerivedValueConfiguration throws, HasEquipmentDependencies stays false. If
                // only parsing throws, the flag already set here is kept.
                this.HasEquipmentDependencies = derivedValue.HasEquipmentDependencies;
                this.Expression = parser.ParseExpression(derivedValue.DefaultDefinition);
            }
            catch (Exception e)
            {
                this.ParsingException = e;
                this.Expression = new Constant(double.NaN);
            }
            this.Required = required;
        }

        public VariableFormulaEval(BasicValueDescription basicValue)
        {
            this.Id = basicValue.Id;
            this.Name = basicValue.Name;
            this.Required = false;
        }
    }
}
