/*
 * Declares per-id settings operations: attaching to or detaching from a parent, reading the view
 * model, and updating from an input model.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeAutoclassificationSettingsService
    {
        public void AttachToParent(long id);

        public void DetachFromParent(long id);

        public DowntimeAutoclassificationSettingsViewModel Get(long id);

        public void Update(long id, DowntimeAutoclassificationSettingsInputModel inputModel);
    }
}
