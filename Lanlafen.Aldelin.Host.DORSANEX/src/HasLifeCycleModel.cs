/*
 * Base models that copy author and life-cycle fields from HasAuthorBase and HasLifeCycleBase
 * sources into the models sent out. User references are wrapped in a new UserModel only when the
 * source holds one, so a missing user stays null. Because the life-cycle constructor calls the
 * base first, Author is filled before the life-cycle fields. The parameterless constructors let
 * derived types start empty and fill their properties afterwards.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    #nullable enable
    public abstract class HasAuthorModel
    {
        public UserModel? Author { get; set; }

        protected HasAuthorModel() { }

        protected HasAuthorModel(HasAuthorBase hasAuthor)
        {
            // The null check keeps Author null instead of building a UserModel from a null source.
            Author = (hasAuthor.Author != null) ? new UserModel(hasAuthor.Author) : null;
        }
    }

    public abstract class HasLifeCycleModel : HasAuthorModel
    {
        public LifeCycleState LifeCycleState { get; set; }

        public DateTimeOffset ActiveFrom { get; set; }

        public DateTimeOffset ActiveTo { get; set; }

        public UserModel? StateChangeAuthor { get; set; }

        public bool IsReadOnly { get; set; }

        protected HasLifeCycleModel() { }

        /// <summary>
        /// The same source object is passed to the base constructor, so the author comes from the
        /// record that supplies the life-cycle values.
        /// </summary>
        protected HasLifeCycleModel(HasLifeCycleBase hasLifeCycle) : base(hasLifeCycle)
        {
            LifeCycleState = hasLifeCycle.LifeCycleState;
            ActiveFrom = hasLifeCycle.ActiveFrom;
            ActiveTo = hasLifeCycle.ActiveTo;
            StateChangeAuthor = (hasLifeCycle.StateChangeAuthor != null) ? new UserModel(hasLifeCycle.StateChangeAuthor) : null;
            IsReadOnly = hasLifeCycle.IsReadOnly;
        }
    }

    /// <summary>
    /// Pairs a state with an array of other states; nothing here checks that the array is non-null
    /// or free of duplicates.
    /// </summary>
    public class LifeCycleStateTransitionModel
    {
        public LifeCycleState CurrentState { get; set; }
        public LifeCycleState[] PossibleTransitions { get; set; }
    }
}
