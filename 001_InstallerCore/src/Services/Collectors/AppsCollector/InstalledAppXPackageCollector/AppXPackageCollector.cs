using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Installer.Core.Extensions;
using Installer.Core.Models;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppXPackageCollector
{
    /// <summary>
    /// Works through PowerShell's AppX commands. LaunchAppX starts the packages prepared before.
    /// </summary>
    public class AppXPackageCollector : IAppXPackageCollector
    {
        /// <summary>
        /// Filled by PrepareAppXToLaunch and never cleared. LaunchAppX starts every package
        /// prepared so far, and a package prepared twice is started twice.
        /// </summary>
        private readonly List<AppXPackageInfo> _preparedPackages = new List<AppXPackageInfo>();

        /// <summary>
        /// Read anew on every access, since installing a driver can add packages.
        /// </summary>
        public ICollection<AppXPackageInfo> InstalledAppXPackages =>
            RunPowerShell("Get-AppxPackage | ForEach-Object { $_.Name + '|' + $_.PackageFamilyName + '|' + $_.InstallLocation }")
                .Select(line => line.Split('|'))
                .Where(fields => fields.Length == 3)
                .Select(fields => new AppXPackageInfo { Name = fields[0], PackageFamilyName = fields[1], InstallLocation = fields[2] })
                .ToList();

        /// <summary>
        /// Each call runs PowerShell to list the packages again. The name match ignores case.
        /// </summary>
        public bool PackageExist(string packageName) => FindPackage(packageName) != null;

        /// <summary>
        /// A package that came with a driver may not be registered for the user yet, so opening it
        /// asks which application to use. Registering its manifest for the user removes that prompt.
        /// </summary>
        public void PrepareAppXToLaunch(string packageName)
        {
            // Throws when no installed package has this name, before anything is registered.
            var package = FindPackage(packageName) ?? throw new InvalidOperationException($"AppX package \"{packageName}\" is not installed.");
            // The single quotes keep a path with spaces as one PowerShell argument.
            RunPowerShell($"Add-AppxPackage -DisableDevelopmentMode -Register '{Path.Combine(package.InstallLocation, "AppxManifest.xml")}'");
            // Recorded only after registration, because RunPowerShell throws when the command
            // fails.
            _preparedPackages.Add(package);
        }

        public void LaunchAppX()
        {
            foreach (var package in _preparedPackages)
            {
                // Starts the first application the manifest lists, through the shell's AppsFolder,
                // using the family name and that application's ID.
                RunPowerShell($"$application = (Get-AppxPackage -Name '{package.Name}' | Get-AppxPackageManifest).Package.Applications.Application | Select-Object -First 1; " +
                              $"Start-Process ('shell:AppsFolder\\{package.PackageFamilyName}!' + $application.Id)");
            }
        }

        /// <summary>
        /// Lines whose split does not give exactly three fields are skipped by
        /// InstalledAppXPackages, so those packages cannot be found here.
        /// </summary>
        private AppXPackageInfo FindPackage(string packageName) =>
            InstalledAppXPackages.FirstOrDefault(package => package.Name.Equals(packageName, StringComparison.OrdinalIgnoreCase));

        private static IList<string> RunPowerShell(string command)
        {
            var startInfo = new ProcessStartInfo("powershell.exe") { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
            // ArgumentList passes each item as its own argument, so the command text needs no
            // extra quoting on the process line.
            foreach (var argument in new[] { "-NoProfile", "-NonInteractive", "-Command", command })
            {
                startInfo.ArgumentList.Add(argument);
            }

            using var process = Process.Start(startInfo);
            var outputLines = new List<string>();
            string line;
            // Output is read to the end before waiting for exit. Waiting first could block once
            // the output pipe fills.
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                outputLines.Add(line);
            }

            process.WaitForExit();
            // On failure the collected output is discarded and only the exit code and command are
            // reported.
            if (!process.EndedUpSuccessfully())
            {
                throw new InvalidOperationException($"PowerShell command failed with exit code {process.ExitCode}: {command}");
            }

            return outputLines;
        }
    }
}
