/*
 * Stores and reads a tool ID generator as one tree. The tree holds a generator row, its one
 * default rule, its root item rules, its class item rules and an optional composite rule, and each
 * rule owns ordered parameters linked by OwnerId to the parent's repository id. Add and Update
 * first run ValidateToolIdGenerator, which checks each rule's parameter count against the numbered
 * placeholders in Format, and then write parents before children so that each child can take its
 * parent's new id. Update syncs each level by deleting stored children missing from the dto,
 * updating those with a non-zero Id and adding those with Id 0. Both finish by reading the whole
 * tree back through Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Core;
using Lanlafen.Orm;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Services
{
    /// <summary>
    /// Сервис управления правилами ID обозначения инструментов
    /// </summary>
    public partial class ToolIdGeneratorFullService
    {
        /// <summary>
        /// Counts the placeholders {0}, {1}, … in format by looking for each index in turn and
        /// stopping at the first one missing, so gaps end the count. For example, "{ident}-{0}-{1}"
        /// gives 2, and "{0}-{2}" gives 1 because {1} is absent. The loop stops at 10, so {0} to
        /// {9} are the most that can be counted and a format with none gives 0.
        /// </summary>
        private int GetParametersCount(string format)
        {
            int ans = 0;
            for (; ans < 10; ans++)
            {
                // The interpolated string with tripled braces produces the literal text "{n}",
                // e.g. "{3}" when ans is 3; ordinal comparison matches the braces and digits
                // exactly.
                if (format.IndexOf($"{{{ans}}}", StringComparison.Ordinal) == -1)
                {
                    break;
                }
            }
            return ans;
        }
        /// <summary>
        /// Class types that a root item rule may name; ValidateToolIdGenerator rejects any root
        /// item rule whose RootItemClassType is not in this list.
        /// </summary>
        private static readonly IsoClassType[] AllowedClassTypes = { IsoClassType.Mill,
                                                                     IsoClassType.DrillingMill,
                                                                     IsoClassType.DrillingMillingChamferCutter,
                                                                     IsoClassType.Drill,
                                                                     IsoClassType.CountersinkingCutter,
                                                                     IsoClassType.Reamer,
                                                                     IsoClassType.Thread,
                                                                     IsoClassType.CenterDrill,
                                                                     IsoClassType.TurningInsert,
                                                                     IsoClassType.ToolHolder};

        /// <summary>
        /// Throws InvalidOperationException on the first rule broken, so nothing is written when
        /// Add or Update calls this before touching the repositories. The checks are: dto and
        /// DefaultRule present; Format contains "{ident}"; the default rule, every root item rule,
        /// every class item rule and a present composite rule each carry exactly as many parameters
        /// as Format has numbered placeholders; and the class codes and property codes needed by
        /// class item and composite rules are not empty.
        /// </summary>
        private void ValidateToolIdGenerator(FullToolIdGenerator dto)
        {
            if (dto == null)
            {
                throw new InvalidOperationException("Dto is null");
            }
            if (dto.Format.IndexOf("{ident}", StringComparison.Ordinal) == -1)
            {
                throw new InvalidOperationException("Invalid format: '{ident}' not found");
            }
            if (dto.DefaultRule == null)
            {
                throw new InvalidOperationException("Default rule is null");
            }
            // Every rule must supply one parameter per placeholder; with Format "{ident}/{0}/{1}"
            // each rule needs exactly two parameters.
            int parametersCount = GetParametersCount(dto.Format);
            if (dto.DefaultRule.Parameters.Count() != parametersCount)
            {
                throw new InvalidOperationException($"Wrong parameters count in default rule - expected: {parametersCount}, but was {dto.DefaultRule.Parameters.Count()}");
            }
            // Root and class item rules are counted from 1 in error messages, so the first failing
            // rule is reported as №1.
            int ruleIndex = 0;
            foreach (var rootItemRule in dto.RootItemRules)
            {
                ruleIndex++;
                if (!AllowedClassTypes.Contains(rootItemRule.RootItemClassType))
                {
                    throw new InvalidOperationException("Incorrect root item class type");
                }
                if (rootItemRule.Parameters.Count() != parametersCount)
                {
                    throw new InvalidOperationException($"Wrong parameters count in root item rule №{ruleIndex} - expected: {parametersCount}, but was {rootItemRule.Parameters.Count()}");
                }
            }
            ruleIndex = 0;
            foreach (var classItemRule in dto.ClassItemRules)
            {
                ruleIndex++;
                if (string.IsNullOrEmpty(classItemRule.BSUClassCode))
                {
                    throw new InvalidOperationException($"Incorrect BSU class code for rule №{ruleIndex}");
                }
                if (classItemRule.Parameters.Count() != parametersCount)
                {
                    throw new InvalidOperationException($"Wrong parameters count in class item rule №{ruleIndex} - expected: {parametersCount}, but was {classItemRule.Parameters.Count()}");
                }
                foreach (var parameter in classItemRule.Parameters)
                {
                    // Only parameters of type Property need a property code; constant parameters
                    // pass with an empty one.
                    if (parameter.ParameterType == ConstOrPropertyParameterType.Property &&
                        string.IsNullOrEmpty(parameter.BSUPropertyCode))
                    {
                        throw new InvalidOperationException($"Incorrect BSU property code in parameters for rule №{ruleIndex}");
                    }
                }
            }

            // The composite rule is optional; when it is null, none of its checks run.
            if (dto.CompositeRule != null)
            {
                if (dto.CompositeRule.Parameters.Count() != parametersCount)
                {
                    throw new InvalidOperationException($"Wrong parameters count in composite rule - expected: {parametersCount}, but was {dto.CompositeRule.Parameters.Count()}");
                }
                // Starts at -1 so that the first composite parameter is reported as №0, unlike the
                // 1-based rule numbers above.
                ruleIndex = -1;
                foreach (var compositeItemRule in dto.CompositeRule.Parameters)
                {
                    ruleIndex++;
                    // Each item of each composite parameter needs both a class code and a property
                    // code; a parameter with no items passes.
                    foreach (var compositeItem in compositeItemRule.Items)
                    {
                        if (string.IsNullOrEmpty(compositeItem.BSUClassCode))
                        {
                            throw new InvalidOperationException($"Incorrect BSU class code for composite rule, parameter №{ruleIndex}");
                        }
                        if (string.IsNullOrEmpty(compositeItem.BSUPropertyCode))
                        {
                            throw new InvalidOperationException($"Incorrect BSU property code for composite rule, parameter №{ruleIndex}");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores a new parameter built from p with OwnerId set to the given rule id and returns
        /// the entity the repository gives back, whose Id is the stored one.
        /// </summary>
        private ToolIdGeneratorConstParameter AddConstParamater(ToolIdGeneratorConstParameter p, long ownerId)
        {
            return toolIdGeneratorConstParameterRepository.Add(new ToolIdGeneratorConstParameter(p){OwnerId = ownerId});
        }
        private ToolIdGeneratorConstOrPropertyParameter AddConstOrPropertyParamater(ToolIdGeneratorConstOrPropertyParameter p, long ownerId)
        {
            return toolIdGeneratorConstOrPropertyParameterRepository.Add(new ToolIdGeneratorConstOrPropertyParameter(p){OwnerId = ownerId});
        }
        /// <summary>
        /// Deletes every stored rule owned by ownerId whose Id is not in exceptIds. Update passes
        /// the ids of the rules still present in the dto, so rules the caller dropped are removed.
        /// </summary>
        private void RemoveRules<T>(IRepositoryBase<T,T> ruleRepository, long ownerId, IEnumerable<long> exceptIds) where T : ToolIdGeneratorBaseRule
        {
            // The ids are gathered with ToArray before any delete, so the deletes run over a
            // finished list and not over the live query they change.
            ruleRepository.Get()
                 .Where(p => p.OwnerId == ownerId)
                 .Select(p => p.Id)
                 .ToArray()
                 .Where(id=>!exceptIds.Contains(id))
                 .ForEach(ruleRepository.Delete);            
        }
        /// <summary>
        /// Same removal as RemoveRules, but for parameters: stored parameters of ownerId that are
        /// not in exceptIds are deleted.
        /// </summary>
        private void RemoveRuleParameters<T>(IRepositoryBase<T,T> parameterRepository, long ownerId, IEnumerable<long> exceptIds) where T : ToolIdGeneratorBaseParameter
        {
            parameterRepository.Get()
                 .Where(p => p.OwnerId == ownerId)
                 .Select(p => p.Id)
                 .ToArray()
                 .Where(id=>!exceptIds.Contains(id))
                 .ForEach(parameterRepository.Delete);            
        }

        /// <summary>
        /// Inserts the composite rule, then its parameters in Order, then each parameter's items.
        /// Each level is added before its children because the children take the Id that the
        /// repository returned for the parent as their OwnerId.
        /// </summary>
        private ToolIdGeneratorCompositeRule AddCompositeRule(FullToolIdGeneratorCompositeRule rule, long ownerId)
        {
            var compositeRule = toolIdGeneratorCompositeRuleRepository.Add(new ToolIdGeneratorCompositeRule(rule) {OwnerId = ownerId});
            rule.Parameters.OrderBy(p => p.Order).ForEach(p =>
                                                            {
                                                                var parameter = toolIdGeneratorCompositeParameterRepository.Add(new FullToolIdGeneratorCompositeParameter(p) { OwnerId = compositeRule.Id });
                                                                p.Items.ForEach(item =>
                                                                                toolIdGeneratorCompositeParameterItemRepository.Add(new ToolIdGeneratorCompositeParameterItem(item)
                                                                                                                      {
                                                                                                                          OwnerId = parameter.Id
                                                                                                                      }));
                                                            });
            return compositeRule;
        }
        /// <summary>
        /// Updates an existing composite rule in place and syncs its parameters: stored parameters
        /// missing from rule are removed, parameters with a non-zero Id are updated and their items
        /// synced, and parameters with Id 0 are added together with all their items. The rule is
        /// matched by rule.Id from the dto.
        /// </summary>
        private ToolIdGeneratorCompositeRule UpdateCompositeRule(FullToolIdGeneratorCompositeRule rule)
        {
            var compositeRule = toolIdGeneratorCompositeRuleRepository.Update(new ToolIdGeneratorCompositeRule(rule));
            // Removal runs before the update and add passes, so the ids passed in mark what stays
            // and newly added parameters are never in the stored set being scanned.
            RemoveRuleParameters(toolIdGeneratorCompositeParameterRepository, rule.Id, rule.Parameters.Select(p=>p.Id));
            rule.Parameters.Where(p=>p.Id!=0).ForEach(p =>
                                                          {
                                                              toolIdGeneratorCompositeParameterRepository.Update(p);
                                                              this.RemoveCompositeRuleParameterItems(p.Id, p.Items.Select(i=>i.Id));
                                                              // Items with a stored Id are updated; items with Id
                                                              // 0 are added under the existing parameter p.Id.
                                                              p.Items.Where(i=>i.Id!=0).ForEach(i=>
                                                                  toolIdGeneratorCompositeParameterItemRepository.Update(i));
                                                              p.Items.Where(i=>i.Id==0).ForEach(i =>
                                                                  toolIdGeneratorCompositeParameterItemRepository.Add(new ToolIdGeneratorCompositeParameterItem(i){OwnerId = p.Id}));
                                                          });
            // New parameters are owned by rule.Id, and their items by the id that the repository
            // returned for the new parameter.
            rule.Parameters.Where(p=>p.Id==0).ForEach(p =>
                                                          {
                                                              var parameter =
                                                                  toolIdGeneratorCompositeParameterRepository.Add(
                                                                      new ToolIdGeneratorCompositeParameter(p)
                                                                          {
                                                                              OwnerId = rule.Id
                                                                          });
                                                              p.Items.ForEach(
                                                                  i =>
                                                                  toolIdGeneratorCompositeParameterItemRepository.Add(
                                                                      new ToolIdGeneratorCompositeParameterItem(i) {OwnerId = parameter.Id
                                                                                                                    }));
                                                              RemoveCompositeRuleParameterItems(p.Id, p.Items.Select(i=>i.Id));
                                                          });

            return compositeRule;
        }

        /// <summary>
        /// Получение генератора по id
        /// </summary>
        public FullToolIdGenerator Get(long id)
        {
            // Reads the generator and then each child collection by OwnerId. Single throws when
            // the generator has no default rule or has more than one.
            var toolIdGenerator = toolIdGeneratorRepository.Get(id);
            var defaultRule = toolIdGeneratorDefaultRuleRepository.Get().Single(r => r.OwnerId == id);
            var defaultRuleParameters =
                toolIdGeneratorConstParameterRepository.Get().Where(p => p.OwnerId == defaultRule.Id).ToArray();

            // Each root item rule is joined to the constant parameters it owns and grouped by
            // rule, so each rule comes back with its parameters sorted by Order. Class item rules
            // below are built the same way from the const-or-property parameters.
            var rootItemRules =
                toolIdGeneratorRootItemRuleRepository.Get()
                                       .Where(r => r.OwnerId == id)
                                       .LeftJoin(toolIdGeneratorConstParameterRepository.Get(), 
                                                               left => left.Id,
                                                               right => right.OwnerId,
                                                               (rule, parameter) => new {rule, parameter})
                                       .GroupBy(r => r.rule, r => r.parameter)
                                       .Select(gr => new FullToolIdGeneratorRootItemRule(gr.Key){Parameters = gr.OrderBy(p=>p.Order)})
                                       .ToArray();
            var classItemRules = toolIdGeneratorClassItemRuleRepository.Get()
                                  .Where(r => r.OwnerId == id)
                                  .LeftJoin(toolIdGeneratorConstOrPropertyParameterRepository.Get(), 
                                                          left => left.Id,
                                                          right => right.OwnerId,
                                                          (rule, parameter) => new {rule, parameter})
                                  .GroupBy(r => r.rule, r => r.parameter)
                                  .Select(gr => new FullToolIdGeneratorClassItemRule(gr.Key) {Parameters = gr.OrderBy(p=>p.Order)})
                                       .ToArray();
            FullToolIdGeneratorCompositeRule compositeRule = null;
            // The composite rule is optional: SingleOrDefault yields null when there is none and
            // throws when there is more than one.
            var compositeRuleToGet = toolIdGeneratorCompositeRuleRepository.Get().SingleOrDefault(r => r.OwnerId == id);
            if (compositeRuleToGet != null)
            {
                compositeRule = new FullToolIdGeneratorCompositeRule(compositeRuleToGet);
                // The composite parameters are joined to their items and grouped per parameter;
                // the groups are sorted by the parameter's Order, and each group's items become
                // Items.
                compositeRule.Parameters = toolIdGeneratorCompositeParameterRepository.Get().Where(p => p.OwnerId == compositeRuleToGet.Id)
                                    .LeftJoin(toolIdGeneratorCompositeParameterItemRepository.Get(),
                                        left => left.Id,
                                        right => right.OwnerId, (parameter, parameterItem)=>new {parameter, parameterItem})
                                    .GroupBy(gr=>gr.parameter, gr=>gr.parameterItem)
                                    .OrderBy(gr=>gr.Key.Order)
                                    .Select(gr => new FullToolIdGeneratorCompositeParameter(gr.Key) { Items = gr })
                                                .ToArray();
            }                     
            // Puts the rows read above together into one FullToolIdGenerator; CompositeRule stays
            // null when no composite rule is stored.
            return new FullToolIdGenerator(toolIdGenerator){DefaultRule = new FullToolIdGeneratorDefaultRule(defaultRule){Parameters = defaultRuleParameters}, 
                                            RootItemRules = rootItemRules,
                                            ClassItemRules = classItemRules,
                                            CompositeRule = compositeRule };
        }
        
        /// <summary>
        /// Добавление нового генератора
        /// </summary>
        public FullToolIdGenerator Add(FullToolIdGenerator dto)
        {
            // Validation runs before any write, so a dto that fails adds no rows.
            ValidateToolIdGenerator(dto);
            var toolIdGenerator = toolIdGeneratorRepository.Add(new ToolIdGenerator(dto));

            // The default rule is owned by the new generator's Id, and its parameters by the
            // default rule's Id; they are inserted in Order.
            var defaultRule = toolIdGeneratorDefaultRuleRepository.Add(new ToolIdGeneratorDefaultRule(dto.DefaultRule){OwnerId = toolIdGenerator.Id});
            dto.DefaultRule.Parameters.OrderBy(p => p.Order).ForEach(p => AddConstParamater(p, defaultRule.Id));
            
            foreach (var rule in dto.RootItemRules)
            {
                var newRule = toolIdGeneratorRootItemRuleRepository.Add(new ToolIdGeneratorRootItemRule(rule){OwnerId = toolIdGenerator.Id});
                rule.Parameters.OrderBy(p => p.Order).ForEach(p => AddConstParamater(p, newRule.Id));
            }
            foreach (var rule in dto.ClassItemRules)
            {
                var newRule = toolIdGeneratorClassItemRuleRepository.Add(new ToolIdGeneratorClassItemRule(rule){OwnerId = toolIdGenerator.Id});
                rule.Parameters.OrderBy(p => p.Order).ForEach(p => AddConstOrPropertyParamater(p, newRule.Id));
            }

            // A composite rule is stored only when at least one of its parameters has items;
            // otherwise nothing is written for it, and Get then returns CompositeRule as null.
            if (dto.CompositeRule != null)
            {
                if (dto.CompositeRule.Parameters.Any(p => p.Items.Any()))
                {
                    AddCompositeRule(dto.CompositeRule, toolIdGenerator.Id);
                }
            }
            // The tree is read back so that the returned dto carries the ids the repositories gave
            // to the new rows.
            return Get(toolIdGenerator.Id);
        }
        
        /// <summary>
        /// Обновление генератора
        /// </summary>
        public FullToolIdGenerator Update(FullToolIdGenerator dto)
        {
            // A dto with Id 0 has not been stored yet and goes through Add, which runs its own
            // validation.
            if (dto.Id == 0)
            {
                return Add(dto);
            }

            // Generators flagged IsSystem are rejected before validation and before any write.
            if (toolIdGeneratorRepository.Get(dto.Id).IsSystem)
            {
                throw new InvalidOperationException("Запрещено изменять системные генераторы");
            }

            ValidateToolIdGenerator(dto);

            toolIdGeneratorRepository.Update(dto);

            // The default rule is updated in place, and its parameters are synced by the returned
            // rule's Id: stale ones are deleted, known ones updated and new ones (Id 0) added.
            var defaultRule = toolIdGeneratorDefaultRuleRepository.Update(dto.DefaultRule);
            RemoveRuleParameters(toolIdGeneratorConstParameterRepository, defaultRule.Id, dto.DefaultRule.Parameters.Select(p => p.Id));
            dto.DefaultRule.Parameters.Where(p=>p.Id!=0).ForEach(p =>toolIdGeneratorConstParameterRepository.Update(p));
            dto.DefaultRule.Parameters.Where(p=>p.Id==0).ForEach(p => AddConstParamater(p, defaultRule.Id));
            
            // Stored root item rules missing from the dto are deleted first. The remaining rules
            // are updated and their parameters synced, then new rules are added with their
            // parameters. Class item rules below follow the same steps with the const-or-property
            // repositories.
            RemoveRules(toolIdGeneratorRootItemRuleRepository, dto.Id, dto.RootItemRules.Select(r => r.Id));
            dto.RootItemRules.Where(r=>r.Id!=0).ForEach(r =>
                                                            {
                                                                toolIdGeneratorRootItemRuleRepository.Update(r);
                                                                RemoveRuleParameters(toolIdGeneratorConstParameterRepository, r.Id, r.Parameters.Select(p => p.Id));
                                                                r.Parameters.Where(p=>p.Id!=0).ForEach(p =>toolIdGeneratorConstParameterRepository.Update(p));
                                                                r.Parameters.Where(p=>p.Id==0).ForEach(p => AddConstParamater(p, r.Id));
                                                            });
            // A new rule is owned by dto.Id, and its parameters are added under the Id that the
            // repository returned for that rule.
            dto.RootItemRules.Where(r=>r.Id==0).ForEach(r =>
                                                        {
                                                            var rule = toolIdGeneratorRootItemRuleRepository.Add(new ToolIdGeneratorRootItemRule(r){OwnerId = dto.Id});
                                                            r.Parameters.ForEach(p => AddConstParamater(p, rule.Id));
                                                        });
            
            RemoveRules(toolIdGeneratorClassItemRuleRepository, dto.Id, dto.ClassItemRules.Select(r => r.Id));
            dto.ClassItemRules.Where(r=>r.Id!=0).ForEach(r =>
                                                         {
                                                             toolIdGeneratorClassItemRuleRepository.Update(r);
                                                             RemoveRuleParameters(toolIdGeneratorConstOrPropertyParameterRepository, r.Id, r.Parameters.Select(p => p.Id));
                                                             r.Parameters.Where(p=>p.Id!=0).ForEach(p =>toolIdGeneratorConstOrPropertyParameterRepository.Update(p));
                                                             r.Parameters.Where(p=>p.Id==0).ForEach(p => AddConstOrPropertyParamater(p, r.Id));
                                                         });
            dto.ClassItemRules.Where(r=>r.Id==0).ForEach(r =>
                                                        {
                                                            var rule = toolIdGeneratorClassItemRuleRepository.Add(new ToolIdGeneratorClassItemRule(r){OwnerId = dto.Id});
                                                            r.Parameters.ForEach(p => AddConstOrPropertyParamater(p, rule.Id));
                                                        });

            // The stored composite rule is looked up by generator id to choose between delete,
            // update and add.
            var compositeRuleToUpdate = toolIdGeneratorCompositeRuleRepository.Get().SingleOrDefault(r => r.OwnerId == dto.Id);
            // An absent composite rule and one whose parameters all have no items are treated the
            // same: any stored composite rule is deleted. For example, two parameters with zero
            // items each cause a delete.
            if (dto.CompositeRule == null || dto.CompositeRule.Parameters.All(p=>!p.Items.Any()))
            {
                if (compositeRuleToUpdate != null)
                {
                    toolIdGeneratorCompositeRuleRepository.Delete(compositeRuleToUpdate.Id);
                }
            }
            else
            {
                // If a composite rule is already stored it is updated; if not, a new one is added
                // under dto.Id.
                if (compositeRuleToUpdate != null)
                {
                    UpdateCompositeRule(dto.CompositeRule);
                }
                else
                {
                    AddCompositeRule(dto.CompositeRule, dto.Id);
                }
            }             

            // Reads back the stored tree, which includes the ids given to newly added rules,
            // parameters and items.
            return Get(dto.Id);
        }

        /// <summary>
        /// Сделать генератор основным
        /// </summary>
        /// <param name="toolIdGenerator"></param>
        public void MakeToolIdGeneratorDefault(long toolIdGenerator)
        {
            // Does nothing when the id is not found or the generator is already the default.
            var generatorDto = toolIdGeneratorServiceDtoRepository.Get(toolIdGenerator);
            if (generatorDto == null || generatorDto.IsDefault)
            {
                return;
            }
            
            // Every generator currently marked default is cleared and saved before the target is
            // marked. The target is skipped here because it was checked above to be non-default.
            toolIdGeneratorServiceDtoRepository.Get()
                .ForEach(gen =>
                    {
                        if (gen.IsDefault)
                        {
                            gen.IsDefault = false;
                            toolIdGeneratorServiceDtoRepository.Update(gen);
                        }
                    });
            // The default flag is set on the instance fetched at the start and saved through the
            // same repository.
            generatorDto.IsDefault = true;
            toolIdGeneratorServiceDtoRepository.Update(generatorDto);
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ToolIdGeneratorFullService(
                      IRepositoryBase<ToolIdGenerator, ToolIdGenerator> toolIdGeneratorRepository, 
                      IRepositoryBase<ToolIdGeneratorDto, ToolIdGeneratorDto> toolIdGeneratorServiceDtoRepository,
                       IRepositoryBase<ToolIdGeneratorDefaultRule, ToolIdGeneratorDefaultRule> toolIdGeneratorDefaultRuleRepository, 
                       IRepositoryBase<ToolIdGeneratorRootItemRule, ToolIdGeneratorRootItemRule> toolIdGeneratorRootItemRuleRepository, 
                       IRepositoryBase<ToolIdGeneratorClassItemRule, ToolIdGeneratorClassItemRule> toolIdGeneratorClassItemRuleRepository, 
                       IRepositoryBase<ToolIdGeneratorCompositeRule, ToolIdGeneratorCompositeRule> toolIdGeneratorCompositeRuleRepository, 
                       IRepositoryBase<ToolIdGeneratorConstParameter, ToolIdGeneratorConstParameter> toolIdGeneratorConstParameterRepository, 
                       IRepositoryBase<ToolIdGeneratorConstOrPropertyParameter, ToolIdGeneratorConstOrPropertyParameter> toolIdGeneratorConstOrPropertyParameterRepository,
                       IRepositoryBase<ToolIdGeneratorCompositeParameter, ToolIdGeneratorCompositeParameter> toolIdGeneratorCompositeParameterRepository, 
                       IRepositoryBase<ToolIdGeneratorCompositeParameterItem, ToolIdGeneratorCompositeParameterItem> toolIdGeneratorCompositeParameterItemRepository)
        {
            this.toolIdGeneratorRepository = toolIdGeneratorRepository;
            this.toolIdGeneratorServiceDtoRepository = toolIdGeneratorServiceDtoRepository;
            this.toolIdGeneratorDefaultRuleRepository = toolIdGeneratorDefaultRuleRepository;
            this.toolIdGeneratorRootItemRuleRepository = toolIdGeneratorRootItemRuleRepository;
            this.toolIdGeneratorClassItemRuleRepository = toolIdGeneratorClassItemRuleRepository;
            this.toolIdGeneratorCompositeRuleRepository = toolIdGeneratorCompositeRuleRepository;
            this.toolIdGeneratorConstParameterRepository = toolIdGeneratorConstParameterRepository;
            this.toolIdGeneratorConstOrPropertyParameterRepository = toolIdGeneratorConstOrPropertyParameterRepository;
            this.toolIdGeneratorCompositeParameterRepository = toolIdGeneratorCompositeParameterRepository;
            this.toolIdGeneratorCompositeParameterItemRepository = toolIdGeneratorCompositeParameterItemRepository;
        }

        /// <summary>
        /// Generator rows; Get reads them by id, and Update checks their IsSystem flag and saves
        /// the generator fields.
        /// </summary>
        private readonly IRepositoryBase<ToolIdGenerator, ToolIdGenerator> toolIdGeneratorRepository; 
        /// <summary>
        /// Generator rows seen through the type that carries IsDefault; MakeToolIdGeneratorDefault
        /// reads and updates them.
        /// </summary>
        private readonly IRepositoryBase<ToolIdGeneratorDto, ToolIdGeneratorDto> toolIdGeneratorServiceDtoRepository;
        private readonly IRepositoryBase<ToolIdGeneratorDefaultRule, ToolIdGeneratorDefaultRule> toolIdGeneratorDefaultRuleRepository;
        private readonly IRepositoryBase<ToolIdGeneratorRootItemRule, ToolIdGeneratorRootItemRule> toolIdGeneratorRootItemRuleRepository;
        private readonly IRepositoryBase<ToolIdGeneratorClassItemRule, ToolIdGeneratorClassItemRule> toolIdGeneratorClassItemRuleRepository;
        private readonly IRepositoryBase<ToolIdGeneratorCompositeRule, ToolIdGeneratorCompositeRule> toolIdGeneratorCompositeRuleRepository;
        private readonly IRepositoryBase<ToolIdGeneratorConstParameter, ToolIdGeneratorConstParameter> toolIdGeneratorConstParameterRepository;
        private readonly IRepositoryBase<ToolIdGeneratorConstOrPropertyParameter, ToolIdGeneratorConstOrPropertyParameter> toolIdGeneratorConstOrPropertyParameterRepository;
        private readonly IRepositoryBase<ToolIdGeneratorCompositeParameter, ToolIdGeneratorCompositeParameter> toolIdGeneratorCompositeParameterRepository;
        private readonly IRepositoryBase<ToolIdGeneratorCompositeParameterItem, ToolIdGeneratorCompositeParameterItem> toolIdGeneratorCompositeParameterItemRepository;
    }
}
