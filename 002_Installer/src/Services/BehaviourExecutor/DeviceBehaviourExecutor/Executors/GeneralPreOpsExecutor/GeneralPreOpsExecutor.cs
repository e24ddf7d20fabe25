using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor
{
    /// <summary>
    /// Runs the preparation steps one after another. The assembly scan that registers them gives no
    /// order, so it is fixed here: the start message first, the selection log last, and the driver
    /// collection between them.
    /// </summary>
    public class GeneralPreOpsExecutor : IGeneralPreOpsExecutor
    {
        private readonly IEnumerable<IGeneralPreOperation> _generalPreOperations;

        public GeneralPreOpsExecutor(IEnumerable<IGeneralPreOperation> generalPreOperations)
        {
            _generalPreOperations = generalPreOperations ?? throw new ArgumentNullException(nameof(generalPreOperations));
        }

        public async Task<BehaviourDataBundle> ExecuteAsync(BehaviourDataBundle behaviourDataBundle)
        {
            foreach (var preOperation in _generalPreOperations.OrderBy(GetRunOrder))
            {
                await preOperation.ExecutePreOperation(behaviourDataBundle).ConfigureAwait(false);
            }

            return behaviourDataBundle;
        }

        private static int GetRunOrder(IGeneralPreOperation preOperation) => preOperation switch
        {
            IBehaviourStartMsgLogger => 0,
            IFinalDriverSelectionLogger => 2,
            _ => 1
        };
    }
}
