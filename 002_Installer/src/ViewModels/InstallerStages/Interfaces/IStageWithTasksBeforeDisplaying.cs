/*
 * Stage contract exposing asynchronous work to run before display; each Func<Task> starts only
 * when invoked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.ViewModels.InstallerStages.Interfaces
{
    public interface IStageWithTasksBeforeDisplaying
    {
        IEnumerable<Func<Task>> BeforeDisplayingTasksAsync { get; }
    }
}
