/*
 * Builds the list of optional extra components on a worker thread and exposes it as a lazily
 * evaluated value. The constructor wraps GetAvailableExtrasAsync in an AsyncLazy stored in a
 * get-only property, so every read returns that same AsyncLazy object. A failure raised by the
 * specific collector is logged and replaced by an empty list.
 */
using Installer.Core.Models;
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsCollector
{
    public class ComponentsCollector : IComponentsCollector
    {
        private readonly ISpecificComponentCollector _specificComponentCollector;

        public ComponentsCollector(ISpecificComponentCollector specificComponentCollector)
        {
            _specificComponentCollector = specificComponentCollector ?? throw new ArgumentNullException(nameof(specificComponentCollector));
            AvailableExtras = new AsyncLazy<ICollection<IComponent>>(GetAvailableExtrasAsync);
        }

        public AsyncLazy<ICollection<IComponent>> AvailableExtras { get; }

        private Task<ICollection<IComponent>> GetAvailableExtrasAsync()
        {
            // Task.Run moves the synchronous GetSpecificComponents call off the caller's thread.
            return Task.Run(() =>
            {
                try
                {
                    return _specificComponentCollector.GetSpecificComponents();
                }
                catch (Exception e)
                {
                    Logger.Exception(e, "Something went wrong while getting available extra components");
                }

                return new List<IComponent>() as ICollection<IComponent>;
            });
        }
    }
}
