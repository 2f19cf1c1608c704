/*
 * Holds a single options instance in a field. Add works only while the field is empty, Update
 * works only once it is set, and both reject null. TryGet reports whether a value is present. The
 * class does no locking of its own.
 */
using DORSANEX.Core.Exceptions;
using System;

namespace DORSANEX.Core.Options
{
    public class InMemoryOptionsProvider<T> : IOptionsProvider<T> where T : class
    {
        private T currentOptions;

        public void Add(T newOptions)
        {
            if (newOptions is null)
            {
                throw new ArgumentNullException(nameof(newOptions));
            }

            // A second Add throws instead of replacing the value. Replacing the value is Update's
            // job.
            if (currentOptions is not null)
            {
                throw new UnableToAddOptionsExceptions(typeof(T));
            }

            currentOptions = newOptions;
        }

        public bool TryGet(out T options)
        {
            options = currentOptions;
            return options is not null;
        }

        public void Update(T newOptionsValues)
        {
            if (newOptionsValues is null)
            {
                throw new ArgumentNullException(nameof(newOptionsValues));
            }

            if (currentOptions is null)
            {
                // Calling Update before any Add throws, so callers must check TryGet first.
                throw new UnableToUpdateOptionsExceptions(typeof(T));
            }

            currentOptions = newOptionsValues;
        }
    }
}
