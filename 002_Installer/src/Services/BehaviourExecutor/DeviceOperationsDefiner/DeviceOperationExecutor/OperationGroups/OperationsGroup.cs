/*
 * Serves as the base for operation groups: subclasses supply a condition list through
 * GroupConditions, and Conditions builds that list once on first read and caches it.
 */
using System.Collections.Generic;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public abstract class OperationsGroup
    {
        #region Members

        private IList<Condition> _groupConditions;

        #endregion

        #region Properties

        protected abstract IList<Condition> GroupConditions { get;}

        /// <summary>
        /// If GroupConditions throws, nothing is cached and the next read calls it again.
        /// </summary>
        public IList<Condition> Conditions => _groupConditions ?? (_groupConditions = GroupConditions);

        #endregion
    }
}
