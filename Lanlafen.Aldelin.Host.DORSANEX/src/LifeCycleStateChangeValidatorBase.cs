/*
 * Default validator for HasLifeCycleBase entities; it accepts every state change without checks.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LifeCycleStateChangeValidatorBase : ILifeCycleStateChangeValidator<HasLifeCycleBase>
{
    public void EnsureLifeCycleStateChangeValid(
        HasLifeCycleBase entity,
        LifeCycleState oldLifeCycleState, 
        LifeCycleState newLifeCycleState)
    {
        //no validation by default
    }
}
