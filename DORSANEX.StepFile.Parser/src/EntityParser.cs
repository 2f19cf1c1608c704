/*
 * Defines Sprache parsers for values and entity instances, turning each parsed entity name and
 * parameter list into an Entity subclass through reflection. Single values form Property,
 * Parameter adds property sequences and '()', and Entity reads a name then a parameter sequence.
 * CreateEntity finds the type in a table keyed by EntityInfoAttribute names and calls its
 * constructor with the parsed values; EntityWithId stores an '#id =' prefix on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sprache;
using System.Globalization;
using System.Reflection;

namespace DORSANEX.StepFile.Parser
{
    public abstract class EntityParser : BaseParser
    {
        /// <summary>
        /// Token around the digits lets whitespace follow '#', so '# 12' gives 12.
        /// </summary>
        private static readonly Parser<int> Id =
            from prefix in Parse.Char('#')
            from digits in Parse.Digit.AtLeastOnce().Token().Text()
            select int.Parse(digits);

        /// <summary>
        /// An omitted value '$' becomes null and is passed as a null constructor argument.
        /// </summary>
        private static readonly Parser<object> Ignore = Parse.Char('$').Token().Return((object)null);

        public static readonly Parser<char> SingleQuote = Parse.Char('\'');
        public static readonly Parser<char> QdText = Parse.AnyChar.Except(SingleQuote);

        /// <summary>
        /// Two quotes inside a string stand for one, so 'it''s' gives it's.
        /// </summary>
        public static readonly Parser<char> QuotedPair =
            from _ in SingleQuote from c in SingleQuote select c;

        /// <summary>
        /// QuotedPair is tried before QdText so a doubled quote stays in the text and a lone quote
        /// closes the string; the raw text is then decoded by EncodedStringParser.
        /// </summary>
        public static readonly Parser<string> String = (from c in
            (from open in SingleQuote
                        from text in Parse.Many(QuotedPair.Or(QdText)).Text()
                        select new { open, text })
                    from close in SingleQuote
                    select EncodedStringParser.EncodedParser.Parse(c.text))
            .Token();

        public static readonly Parser<float> Float =
            from sign in Parse.Char('-').Optional()
            from c in Parse.DecimalInvariant
            select sign.GetOrDefault() == '-' ? -1.0f * float.Parse(c, CultureInfo.InvariantCulture) : float.Parse(c, CultureInfo.InvariantCulture);

        private static readonly Parser<bool> Boolean = (from b in Parse.Return(Parse.Char('T'), true).Or(Parse.Return(Parse.Char('F'), false))
                                                       select b)
                                                       .Contained(Parse.Char('.'), Parse.Char('.'));

        /// <summary>
        /// Alternatives are tried in order with Float last; '.T.' and '.F.' give bools.
        /// </summary>
        public static readonly Parser<object> Property = from c in Comment.AnyComment.Optional()
                                                         from p in String.AsObject()
                                                             .Or(Id.AsObject())
                                                             .Or(Ignore.AsObject())
                                                             .Or(Boolean.AsObject())
                                                             .Or(Float.AsObject())
                                                         select p;

        /// <summary>
        /// Also takes a property sequence, or '()' as an empty array.
        /// </summary>
        public static readonly Parser<object> Parameter =
            from c in Comment.AnyComment.Optional()
            from p in Property
                .Or(Sequence(Property))
                .Or(Parse.String("()").Return(new object[] { }))
            select p;

        /// <summary>
        /// Built once at type initialisation; two subclasses sharing an attribute name make
        /// ToDictionary throw.
        /// </summary>
        private static readonly Dictionary<string, Type> EntityTypes =
            typeof(Entity).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Entity))
                && !t.IsAbstract).ToDictionary(t => ((EntityInfoAttribute)Attribute.GetCustomAttribute(t, typeof(EntityInfoAttribute))).Name);

        private static Entity CreateEntity(string name, object[] parameters)
        {
            Type entityType;
            if (!EntityTypes.TryGetValue(name, out entityType))
                throw new UnknownEntityNameException(name);

            // Only the first constructor's parameter count is checked; Activator then picks a
            // constructor by argument types, and its MissingMethodException is rethrown as
            // IncorrectEntityParameters.
            Type[] ps = entityType.GetConstructors().First().GetParameters().Select(info => info.ParameterType).ToArray();
            if (parameters.Length != ps.Length)
            {
                throw new IncorrectEntityParameters(name);
            }
            try
            {
                return (Entity)Activator.CreateInstance(entityType, parameters);
            }
            catch (MissingMethodException e)
            {
                throw new IncorrectEntityParameters(name, e);
            }
        }

        public static readonly Parser<Entity> Entity = from name in Name
            from parameters in Sequence(Parameter)
            select CreateEntity(name, parameters);

        public static readonly Parser<Entity> EntityWithId =
            from id in Id
            from delimiter in Parse.Char('=').Token()
            from entity in Entity.Select(e =>
            {
                e.Id = id;
                return e;
            })
            select entity;
    }
}
