/*
 * Defines the built-in ticket catalogue as a three-level tree. Five groups, each with an Index, an
 * icon key and a bilingual name, hold sources, and each source holds the ticket types that can be
 * raised against it. Every name is a LanguageValuesModel built with named Ru and En arguments, so
 * argument order does not matter here. The list is built once and handed out as IReadOnlyList, so
 * every reader gets the same instances.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

internal static class PredefinedTicketTypes
{
  /// <summary>
  /// Group Index values run 1 to 5 and match list order, so the group at position 0 has Index 1;
  /// inserting a group mid-list would break that match unless later indexes are renumbered. Type
  /// Index values are scoped to their source: Index 3 means Broken under Work center, Few under Job
  /// and Can't read under Tech map, so an Index alone does not tell which type is meant.
  /// </summary>
  internal static IReadOnlyList<TicketGroupModel> PredefinedModels { get; } = new List<TicketGroupModel> {
    new() {
      // First group, icon key machine, has two sources, Work center and Loader, whose type lists
      // are identical, with indexes 3, 5, 6, 7 and 8 in ascending order.
      Index   = 1, Icon  = "machine", Name = new LanguageValuesModel(Ru: "Раб. центр", En: "Work center"),
      Sources = new[] {
        new TicketSourceModel {
          // The indexes here skip 1, 2 and 4, so Index is not the array position: Types[0] has
          // Index 3 and Types[4] has Index 8.
          Name  = new LanguageValuesModel(Ru: "Раб. центр", En: "Work center"),
          Types = new[] {
            new TicketTypeModel() { Index = 3, Name = new LanguageValuesModel(Ru: "Сломан", En: "Broken") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "В ремонт", En: "Repair") },
            new TicketTypeModel { Index = 6, Name = new LanguageValuesModel(Ru: "Осмотреть", En: "Check") },
            new TicketTypeModel { Index = 7, Name = new LanguageValuesModel(Ru: "Подготовка", En: "Prepare") },
            new TicketTypeModel { Index = 8, Name = new LanguageValuesModel(Ru: "Выкл.", En: "Off") }
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Податчик", En: "Loader"),
          Types = new[] {
            new TicketTypeModel() { Index = 3, Name = new LanguageValuesModel(Ru: "Сломан", En: "Broken") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "В ремонт", En: "Repair") },
            new TicketTypeModel { Index = 6, Name = new LanguageValuesModel(Ru: "Осмотреть", En: "Check") },
            new TicketTypeModel { Index = 7, Name = new LanguageValuesModel(Ru: "Подготовка", En: "Prepare") },
            new TicketTypeModel { Index = 8, Name = new LanguageValuesModel(Ru: "Выкл.", En: "Off") }
          }
        }
      }
    },
    new() {
      Index   = 2, Icon  = "job", Name = new LanguageValuesModel(Ru: "Задачи", En: "Jobs"),
      Sources = new[] {
        new TicketSourceModel {
          // Job source of the Jobs group, with indexes 1, 3, 4, 7 and 8. Across this group's three
          // sources the same word can carry different indexes: Fix it is 7 under Job and Tech map
          // but 6 under NC, and Defected is 6 under Tech map but 5 under NC.
          Name  = new LanguageValuesModel(Ru: "Задание", En: "Job"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Отсутствует", En: "Missing") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Мало", En: "Few") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Не тот", En: "Wrong") },
            new TicketTypeModel { Index = 7, Name = new LanguageValuesModel(Ru: "Прошу исправить", En: "Fix it") },
            new TicketTypeModel { Index = 8, Name = new LanguageValuesModel(Ru: "Излишек", En: "Surplus") }
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Тех карта", En: "Tech map"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Отсутствует", En: "Missing") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Не полная", En: "Incomplete") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Не читаемо", En: "Can't read") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Не моё", En: "Not my") },
            new TicketTypeModel { Index = 6, Name = new LanguageValuesModel(Ru: "Негодная", En: "Defected") },
            new TicketTypeModel { Index = 7, Name = new LanguageValuesModel(Ru: "Прошу исправить", En: "Fix it") }
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "УП", En: "NC"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Отсутствует", En: "Missing") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Не грузится", En: "Not loading") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Не та", En: "Wrong") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "Негодная", En: "Defected") },
            new TicketTypeModel { Index = 6, Name = new LanguageValuesModel(Ru: "Прошу исправить", En: "Fix it") }
          }
        }
      }
    },
    new() {
      Index   = 3, Icon  = "raw", Name = new LanguageValuesModel(Ru: "Деталь", En: "Part"),
      Sources = new[] {
        new TicketSourceModel {
          // Part group, icon key raw, with sources Billet, Tool and Rigging. Tool alone uses every
          // index from 1 to 8, while Billet and Rigging both skip 7. Repeated names do not share
          // an index across sources either: Wrong is 5 under Billet but 3 under NC and 4 under
          // Job.
          Name  = new LanguageValuesModel(Ru: "Заготовка", En: "Billet"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Отсутствует", En: "Missing") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Мало", En: "Few") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Дефект", En: "Defect") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Пересорт", En: "Reassortment") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "Не та", En: "Wrong") },
            new TicketTypeModel { Index = 6, Name = new LanguageValuesModel(Ru: "Не годная", En: "Unfit") },
            new TicketTypeModel { Index = 8, Name = new LanguageValuesModel(Ru: "Излишек", En: "Surplus") }
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Инструмент", En: "Tool"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Отсутствует", En: "Missing") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Некомплект", En: "Shortage") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Повреждение", En: "Damage") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Не подходит", En: "Not suitable") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "Переточить", En: "Regrind") },
            new TicketTypeModel { Index = 6, Name = new LanguageValuesModel(Ru: "Поверка", En: "Verification") },
            new TicketTypeModel { Index = 7, Name = new LanguageValuesModel(Ru: "Калибровка", En: "Calibration") },
            new TicketTypeModel { Index = 8, Name = new LanguageValuesModel(Ru: "Забрать", En: "Take away") }
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Оснастка", En: "Rigging"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Отсутствует", En: "Missing") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Некомплект", En: "Shortage") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Дефект", En: "Defect") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Не подходит", En: "Not suitable") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "Починить", En: "Repair") },
            new TicketTypeModel { Index = 6, Name = new LanguageValuesModel(Ru: "Поверка", En: "Verification") },
            new TicketTypeModel { Index = 8, Name = new LanguageValuesModel(Ru: "Забрать", En: "Take away") }
          }
        }
      }
    },
    new() {
      Index   = 4, Icon  = "work", Name = new LanguageValuesModel(Ru: "Работа", En: "Work"),
      Sources = new[] {
        new TicketSourceModel {
          // Work group, icon key work. Its Stop, Pause and Request sources number their types from
          // 1 without gaps, up to 5, 5 and 4. Here Index therefore equals array position plus one;
          // for example, Break at Types[2] has Index 3.
          Name  = new LanguageValuesModel(Ru: "Останов", En: "Stop"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Нет работы", En: "No job") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Обед", En: "Launch time") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Перерыв", En: "Break") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Пересменка", En: "Shift shange") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "SOS", En: "SOS") },
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Пауза", En: "Pause"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Стружка", En: "Shavings") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Замер", En: "Measure") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Инструмент", En: "Tool") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Оснастка", En: "Rigging") },
            new TicketTypeModel { Index = 5, Name = new LanguageValuesModel(Ru: "Самоконтроль", En: "Self control") }
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Запрос", En: "Request"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Помощь мастера", En: "Foreman help") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Технолога", En: "Technologist") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Механика", En: "Mechanic") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Контролера", En: "Controller") }
          }
        }
      }
    },
    new() {
      Index   = 5, Icon  = "finish", Name = new LanguageValuesModel(Ru: "Финиш", En: "Finish"),
      Sources = new[] {
        new TicketSourceModel {
          // Finish group, icon key finish, is the last of the five. Control holds indexes 1 to 3,
          // Completion 1 to 4 and Take away 1 to 3, all without gaps. Take away names a source
          // here, while under Tool and Rigging the same text is a type with Index 8, so source
          // names and type names are separate vocabularies.
          Name  = new LanguageValuesModel(Ru: "Контроль", En: "Control"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Первая годная", En: "First fit") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Промежуточный контроль", En: "Intermediate control") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Контроль партии", En: "Batch control") },
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Завершение", En: "Completion"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Продлить", En: "Prolong") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Сократить", En: "Reduce") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Добавить", En: "Extend") },
            new TicketTypeModel { Index = 4, Name = new LanguageValuesModel(Ru: "Выполнено", En: "Done") },
          }
        },
        new TicketSourceModel {
          Name  = new LanguageValuesModel(Ru: "Забрать", En: "Take away"),
          Types = new[] {
            new TicketTypeModel() { Index = 1, Name = new LanguageValuesModel(Ru: "Ушел сдавать", En: "Away to hand over") },
            new TicketTypeModel { Index = 2, Name = new LanguageValuesModel(Ru: "Жду транспорта", En: "Waiting for transport") },
            new TicketTypeModel { Index = 3, Name = new LanguageValuesModel(Ru: "Нет места", En: "No place") },
          }
        }
      }
    }
  };
}
