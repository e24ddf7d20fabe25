/*
 * Checks that the installation status informer turns every InstallationStatus value into its own
 * non-blank text. Each text reaches every registered observer together with the caller's
 * parameters unchanged. StatusRecorder collects what an observer receives and is reused by the
 * behaviour tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Services.InstallationStatusInformer;
using Xunit;

namespace Installer.Tests.Core
{
    public class InstallationStatusInformerTests
    {
        [Fact]
        public void EveryStatus_ReachesEveryObserver_WithItsOwnText()
        {
            var informer = new InstallationStatusInformer();
            var observers = new[] { new StatusRecorder(), new StatusRecorder() };
            Array.ForEach(observers, informer.RegisterObserver);

            var statuses = Enum.GetValues<InstallationStatus>();
            foreach (var status in statuses)
            {
                informer.NotifyObservers(status, "gfx");
            }

            foreach (var observer in observers)
            {
                // Blank texts are dropped and the rest made distinct, so the count equals the
                // number of statuses only if every status has a non-blank text that differs from
                // all the others.
                Assert.Equal(statuses.Length, observer.Texts.Where(text => !string.IsNullOrWhiteSpace(text)).Distinct().Count());
                Assert.All(observer.Parameters, parameters => Assert.Equal(new[] { "gfx" }, parameters));
            }
        }

        internal sealed class StatusRecorder : IInstallationStatusObserver
        {
            public List<string> Texts { get; } = new List<string>();
            public List<string[]> Parameters { get; } = new List<string[]>();

            public void ReactOnInstallationStatus(string status, params string[] messageParameters)
            {
                Texts.Add(status);
                Parameters.Add(messageParameters);
            }
        }
    }
}
