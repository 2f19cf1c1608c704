/*
 * Pairs a daily task type with the local time of day it should run.
 */
using System;

namespace DORSANEX.Core.TaskSchedule;

internal record DailyTaskWithRunAt(Type TaskType, TimeOnly RunAt);
