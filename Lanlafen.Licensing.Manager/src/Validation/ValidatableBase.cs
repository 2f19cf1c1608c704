/*
 * Base for objects whose error text is fixed at construction; an error exists whenever that text
 * is neither null nor empty.
 */
using System;
using System.Runtime.CompilerServices;
using Initialization;

namespace Validation
{
    public abstract class ValidatableBase
    {
        private String errorText;

        public String ErrorText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return errorText; }
            // The private setter means only this constructor assigns the text, and derived classes
            // cannot change it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { errorText = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean HasError()
        {
            // Null and "" both count as no error.
            return !string.IsNullOrEmpty(ErrorText);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ValidatableBase(String errorText)
        {
            ComponentInitializer.Prepare();
            ErrorText = errorText;
        }
    }
}
