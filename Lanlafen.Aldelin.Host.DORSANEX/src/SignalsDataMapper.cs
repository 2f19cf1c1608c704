/*
 * Turns a Signal and its rule tree into nested state-info objects. The entry point picks the
 * signal's work centers that match the requested departments or work-center ids, and each of them
 * becomes an equipment entry holding its driver's triggers. Each trigger carries its rule group,
 * and groups recurse through their children down to plain rules. Rules get display captions from
 * the title service, along with formatted operator and value strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalsDataMapper: ISignalsDataMapper
    {
        private readonly ITitleService titleService;

        public SignalStateInfo Map(Signal signal, IEnumerable<long> departmentIds, IEnumerable<long> workCenterIds)
        {
            // The signal counts as enabled only when its own flag is set and its time-period
            // filter accepts the current local time.
            var enabled = signal.Enabled && signal.FilterTimePeriods(System.DateTime.Now);

            // Matches by department and by work-center id are merged. A null id list adds nothing,
            // and a work center matched both ways appears once under default equality.
            var equipmentTriggers = signal.WorkCenters
                .Where(e => departmentIds == null ? false : departmentIds.Contains(e.DepartmentId))
                .Union(signal.WorkCenters.Where(e => workCenterIds == null ? false : workCenterIds.Contains(e.Id)))
                .Distinct()
                .Select(workCenter => Map(workCenter, signal))
                .ToList();

            return new SignalStateInfo(enabled, equipmentTriggers);
        }

        public EquipmentTriggerStateInfo Map(EquipmentModel equipment, Signal signal)
        {
            // The triggers and the current state both come from the same driver entry, keyed by
            // the equipment's driver identifier.
            var triggers = new List<SignalTriggerStateInfo>(signal.DriverSignals[equipment.DriverIdentifier].Triggers.Select(Map));
            var signalState = signal.DriverSignals[equipment.DriverIdentifier].CurrentState;
            return new EquipmentTriggerStateInfo(equipment.Id, equipment.Name, triggers, signalState);
        }

        public SignalTriggerStateInfo Map(SignalTrigger trigger)
        {
            // An infinite TimeLeft gives empty text and today's midnight. Otherwise 1h30m gives
            // "01:30:00" and today 01:30. The "hh" format drops whole days, so 1 day 2h shows as
            // "02:00:00".
            return new SignalTriggerStateInfo(
                trigger.Name,
                trigger.CurrentState,
                Map(trigger.RuleGroup),
                (trigger.TimeLeft != Timeout.InfiniteTimeSpan) ? trigger.TimeLeft.ToString(@"hh\:mm\:ss") : string.Empty,
                System.DateTime.Today + ((trigger.TimeLeft != Timeout.InfiniteTimeSpan) ? trigger.TimeLeft : System.TimeSpan.Zero));
        }

        public RuleGroupStateInfo Map(IRuleGroup ruleGroup)
        {
            // Children go through the IRuleBase overload, so nested groups recurse until plain
            // rules are reached.
            return new RuleGroupStateInfo(ruleGroup.Not, "rule-group-template", ruleGroup.CurrentState)
            {
                Condition = ruleGroup.Condition,
                Children = ruleGroup.Children.Select(Map).ToList()
            };
        }

        public RuleBaseStateInfo Map(IRuleBase ruleBase)
        {
            // Groups are tested first, so an object implementing both interfaces maps as a group.
            // Any other type throws.
            if (ruleBase is IRuleGroup ruleGroup)
            {
                return Map(ruleGroup);
            }
            if (ruleBase is IRule rule)
            {
                return Map(rule);
            }
            throw new System.ArgumentException("Wrong rule type");
        }

        public RuleStateInfo Map(IRule rule)
        {
            var ruleType = SignalHelperService.GetRuleType(rule.ProviderType, rule.Name);
            // Shared events keep their raw name and property name. Other rule types show captions
            // resolved from their event-info type.
            var isShared = ruleType == typeof(SharedEventInfo);

            var name = isShared ? rule.Name : titleService.GetCaption(ruleType);
            var propertyName = isShared ? rule.PropertyName : titleService.GetCaption(ruleType,
                EventInfoTypeHelper.GetEventInfoTypePropertyName(rule.Name, rule.PropertyName));
            string valueString = null;  
            string lastValueString = null;  
            var relationalOperator = rule.Operator.ToSymbolString();
            // Enum values are localized and other values use ToString. A null Value stays null,
            // while a null LastValue is shown as "-".
            if (rule.Value != null)
            {
                if (rule.Value.GetType().IsEnum)
                {
                    valueString = ((System.Enum)rule.Value).GetLocalization();
                }
                else
                {
                    valueString = rule.Value.ToString();
                }
            }
            if (rule.LastValue != null)
            {
                if (rule.LastValue.GetType().IsEnum)
                {
                    lastValueString = ((System.Enum)rule.LastValue).GetLocalization();
                }
                else
                {
                    lastValueString = rule.LastValue.ToString();
                }
            }
            else
                lastValueString = "-";
            return new RuleStateInfo(rule.Not, rule.CurrentState, name, propertyName, rule.DeviceName,
                rule.IndicatorName, valueString, lastValueString, relationalOperator);
        }

        public SignalsDataMapper(ITitleService titleService)
        {
            // A missing title service fails at construction rather than later inside Map(IRule).
            this.titleService = titleService ?? throw new System.ArgumentNullException(nameof(titleService));
        }

    }
}
