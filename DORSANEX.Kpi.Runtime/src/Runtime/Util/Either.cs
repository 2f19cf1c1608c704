/*
 * Two-case union holding either a TA (case A) or a TB (case B). The cases are private, so values
 * come from Create or the builder and are read through Map, Switch or the IsFirst and IsSecond
 * flags. Equality needs the same case and equal values, with null equal to null, and the hash is
 * the held value's, or 0 for null.
 */
using System;

namespace DORSANEX.Kpi.Runtime.Util
{
    public abstract class Either<TA, TB> : IEquatable<Either<TA, TB>>
    {
        public class EitherBuilder
        {
			public Either<TA, TB> Create(TA a) => CreateFirst(a);

            public Either<TA, TB> Create(TB b) => CreateSecond(b);

            /// <summary>
            /// CreateFirst and CreateSecond pick the case by name, which is needed when TA and TB
            /// are the same type and the Create overloads become ambiguous.
            /// </summary>
            public Either<TA, TB> CreateFirst(TA a) => new A{Value = a};

            public Either<TA, TB> CreateSecond(TB b) => new B{Value = b};
		}

        private class A : Either<TA, TB>
        {
            public TA Value;

			public override bool IsFirst => true;
            public override bool IsSecond => false;

            public override bool Equals(Either<TA, TB> other)
            {
                if(other?.IsFirst != true)
                    return false;
                
                // The cast relies on IsFirst being true only for A.
                var otherA = (A)other;
                return (Value == null && otherA.Value == null) || 
                       (Value != null && Value.Equals(otherA.Value));
            }

			public override T Map<T>(Func<TA, T> fa, Func<TB, T> fb) => fa(Value);
			
            public override int GetHashCode()
            {
                if(Value == null) 
                    return 0;
                
                return Value.GetHashCode();
            }

            public override string ToString()
            {
                // Shows only the case's type name, not the held value.
                return $"Either({typeof(A).Name})";
            }            
        }

        private class B : Either<TA, TB>
        {
            public TB Value;

			public override bool IsFirst => false;
            public override bool IsSecond => true;

            public override bool Equals(Either<TA, TB> other)
            {
                if(other?.IsSecond != true)
                    return false;

                var otherB = (B)other;
                return (Value == null && otherB.Value == null) ||
                       (Value != null && Value.Equals(otherB.Value));
            }

            public override T Map<T>(Func<TA, T> fa, Func<TB, T> fb) => fb(Value);

            public override int GetHashCode()
            {
                if (Value == null)
                    return 0;

                return Value.GetHashCode();
            }

            public override string ToString()
            {
                return $"Either({typeof(B).Name})";
            }
        }

		public static EitherBuilder Builder { get; } = new EitherBuilder();

        public static Either<TA, TB> Create(TA a) => Builder.Create(a);

        public static Either<TA, TB> Create(TB b) => Builder.Create(b);

        /// <summary>
        /// Runs the matching action by adapting each one to Map with a null result.
        /// </summary>
        public void Switch(Action<TA> fa, Action<TB> fb) => Map<object>(a => { fa(a); return null; }, b => { fb(b); return null; });

		public abstract bool IsFirst { get; }
		public abstract bool IsSecond { get; }


		public abstract T Map<T>(Func<TA, T> fa, Func<TB, T> fb);

		public abstract bool Equals(Either<TA, TB> other);

		public override bool Equals(object obj)
		{
			var other = obj as Either<TA, TB>;
			// Uses the typed Equals of obj, and anything that is not an Either of these types,
			// including null, gives false.
			return other != null && other.Equals(this);
		}

        protected Either(){}

		public abstract override int GetHashCode();
	}
}
