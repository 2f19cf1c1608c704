namespace DORSANEX.Core;
public class RuntimeBase : IRuntimeService
{
    public RuntimeState State { get; protected set; }
    protected virtual void InnerStart()
    {

    }
    protected virtual void InnerStop()
    {

    }
    public void Start()
    {
        if (State == RuntimeState.Started)
            return;
        InnerStart();
        State = RuntimeState.Started;
    }
    public void Stop()
    {
        if (State != RuntimeState.Started)
            return;
        InnerStop();
        State = RuntimeState.None;
    }
}
