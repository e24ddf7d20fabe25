/*
 * Stage contract exposing asynchronous work to run after display; each Func<Task> starts only when
 * invoked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.ViewModels.InstallerStages.Interfaces
{
    public interface IStageWithTasksAfterDisplaying
    {
        IEnumerable<Func<Task>> AfterDisplayingTasksAsync { get; }
    }
}
