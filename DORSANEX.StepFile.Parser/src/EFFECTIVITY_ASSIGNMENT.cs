/*
 * Assigns an effectivity to an element by their ids, with a role string and a required flag.
 * Unlike Definition in CLASSIFICATION_ASSOCIATION, EffectivityIndication is not nullable, so the
 * caller must supply true or false.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "EFFECTIVITY_ASSIGNMENT")]
    public class EFFECTIVITY_ASSIGNMENT : Entity
    {
        #region Attributes

        public int EffectivityId { get; protected set; }

        public int EffectivityElementId { get; protected set; }

        public bool EffectivityIndication { get; protected set; }

        public string Role { get; protected set; }

        #endregion

        public EFFECTIVITY_ASSIGNMENT(int effectivityId, int effectivityElementId, bool effectivityIndication, string role)
        {
            EffectivityId = effectivityId;
            EffectivityElementId = effectivityElementId;
            EffectivityIndication = effectivityIndication;
            Role = role;
        }
    }
}
