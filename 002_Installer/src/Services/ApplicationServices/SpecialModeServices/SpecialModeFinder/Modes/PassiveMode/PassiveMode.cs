/*
 * Drives the installer's own window through UI Automation to run an unattended install and map its
 * outcome to an exit code. ExecuteModeAsync walks the screens in a fixed order: hook the start
 * window, click begin, re-hook the main window, accept terms and an optional consent, and wait for
 * driver preparation to end. It then clicks whichever of start, start-over or uninstall appears
 * and waits for the completion header. All lookups search descendants of the one hooked window,
 * most waits share a static token that is cancelled when the mode ends, and polling runs through
 * the While loop.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.AppCloser;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Automation;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.PassiveMode
{
    /// <summary>
    /// PASSIVE MODE:
    /// - hooks up to the startscreen window
    /// - make installation (from or for customer) depending on installation option
    /// - accepts terms & conditions
    /// - waits for the started operation to complete
    /// - closes the installer
    /// - returns exit code: success, success with reboot required or failure
    /// </summary>
    public sealed class PassiveMode : IPassiveMode
    {
        private const string StartBtnId = "btnStart";
        private const string StartOverBtnId = "btnStartOver";
        private const string UninstallBtnId = "btnUninstall";
        private const string FinishBtnId = "btnFinish";
        private const string TermsAndConditionAcceptBtnId = "btnAgree";
        private const string IcipConsentAcceptBtnId = "btnAccept";

        /// <summary>
        /// Shared by every instance. It is cancelled and disposed in ExecuteModeAsync's finally
        /// block, so any wait polling with Ct stops at its next check once the mode ends.
        /// </summary>
        private static readonly CancellationTokenSource TokenSource = new CancellationTokenSource();
        private static readonly CancellationToken Ct = TokenSource.Token;

        private readonly IArgsParserService _argsParserService;

        private readonly IAppCloser _appCloser;
        /// <summary>
        /// The window found by the latest HookUpToWindow, and every element lookup searches its
        /// descendants. Re-hooking replaces it, so elements of the start window are no longer
        /// reachable once the main window is hooked. While it is null, the wait methods throw, and
        /// ClickButton and ElementExists log and return false.
        /// </summary>
        private AutomationElement _installerAutomationElement;

        public PassiveMode(IArgsParserService argsParserService, IAppCloser appCloser)
        {
            _argsParserService = argsParserService;
            _appCloser = appCloser;
        }

        public bool MustBeExecuted => _argsParserService.ParsedSwitches.PassiveMode;

        // Passive is used when automatized tests are run. So we need UI.
        public bool NeedsUI => true;

        // Passive executed on separate step, plugin should wait for this step completion. So close installer is done manually
        public bool AfterExecutionNeedsClosing => false;

        public string LogOnStartMessage => "Passive mode has been started.";

        public string LogOnSuccessMessage => "Passive mode has been successfully completed.";

        public string LogOnFailureMessage => "Passive mode failed.";

        /// <summary>
        /// Begin, terms and preparation results go through ThrowExceptionIfOperationFailed, and the
        /// button step throws by itself, so a failure in any of these jumps to the catch and yields
        /// ERROR. The consent step only logs its failures. A false result from the completion wait
        /// flows into the exit code instead of throwing. Order matters: the terms button is
        /// searched for only after the main window is hooked, because lookups reach only the hooked
        /// window.
        /// </summary>
        public async Task<WinExitCodes> ExecuteModeAsync()
        {
            try
            {
                // Hook up to start screen window
                await Task.Run(() => HookUpToWindow(Constants.StartWindowAutomationId)).ConfigureAwait(false);

                // 1. Begin installation
                // passive mode is used when automatized tests are run
                await Task.Run(() => ThrowExceptionIfOperationFailed(BeginInstallation())).ConfigureAwait(false);

                // Hook up to main window
                await Task.Run(() => HookUpToWindow(Constants.MainWindowAutomationId)).ConfigureAwait(false);

                // 2. Accept Terms & Conditions
                await Task.Run(() => ThrowExceptionIfOperationFailed(AcceptTermsAndConditions())).ConfigureAwait(false);

                // ICIP Consent
                await Task.Run(AcceptIcipConsentIfNeeded).ConfigureAwait(false);

                // 3. Wait for drivers preparation
                await Task.Run(() => ThrowExceptionIfOperationFailed(WaitForDriversPreparation())).ConfigureAwait(false);

                // 4. Start installation or update depends on operation
                await StartOperationDependingOnInstallationTypeAsync().ConfigureAwait(false);

                // 5. Wait for operation completion (this can took from 10 min to 60 min. depends on intel graphics driver size)
                // Have to wait completing an operation because plug-in needs logs which are created during an operation
                var operationResult = await Task.Run(WaitForOperationCompletion).ConfigureAwait(false);

                // operationResult is false both when the completion wait timed out or was
                // cancelled and when it threw, and either way the exit code becomes ERROR.
                var exitCode = await GetSummaryExitCodeAsync(operationResult).ConfigureAwait(false);

                // 6. Close the installer. Press finish button here in the installer
                if (exitCode != WinExitCodes.ERROR)
                {
                    // The result of pressing Finish is not checked, so the computed exit code is
                    // returned even when closing the installer fails.
                    await Task.Run(CloseInstaller).ConfigureAwait(false);
                }

                return exitCode;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while executing PassvieMode. Check previous messages.");
                return WinExitCodes.ERROR;
            }
            finally
            {
                // Cancellation reaches every wait that was given Ct and is still polling. Those
                // waits end at their next loop check and return false.
                TokenSource.Cancel();
                TokenSource.Dispose();
            }
        }

        /// <summary>
        /// Keeps polling while the lookup returns default(T), so it returns true as soon as
        /// something is found. WaitUntilElementAppears uses this to wait until the element
        /// appears.
        /// </summary>
        private static bool WhileNull<T>(Func<T> checkMethod, CancellationToken token, TimeSpan? timeout = null, TimeSpan? interval = null, bool ignoreException = false)
        {
            return While(checkMethod, (r) => Equals(r, default(T)), token, timeout, interval, ignoreException);
        }

        /// <summary>
        /// Keeps polling while the lookup returns a value, so it returns true once the element is
        /// gone. WaitUntilElementDisappears uses this to wait until the element disappears.
        /// </summary>
        private static bool WhileNotNull<T>(Func<T> checkMethod, CancellationToken token, TimeSpan? timeout = null, TimeSpan? interval = null, bool ignoreException = false)
        {
            return WhileTrue(() => !Equals(checkMethod.Invoke(), default(T)), token, timeout, interval, ignoreException);
        }

        private static bool WhileTrue(Func<bool> checkMethod, CancellationToken token, TimeSpan? timeout = null, TimeSpan? interval = null, bool ignoreException = false)
        {
            // The double negation keeps the meaning of WhileTrue. The retry returns !check and the
            // stop test is r => !r. For check() = true the retry gives false, !false is true, and
            // polling continues. Once check() is false, the loop stops and returns true.
            return While(() => !checkMethod.Invoke(), r => !r, token, timeout, interval, ignoreException);
        }

        /// <summary>
        /// Returns true as soon as checkMethod reports that no more calls are needed. It returns
        /// false when the timeout passes or the token is cancelled first. A null timeout or
        /// interval takes the default constants. The lookup always runs at least once, even with a
        /// cancelled token, because the test sits at the end of the do loop.
        /// </summary>
        private static bool While<T>(Func<T> retryMethod, Func<T, bool> checkMethod, CancellationToken token, TimeSpan? timeout = null, TimeSpan? interval = null, bool ignoreException = false)
        {
            var startTime = DateTime.UtcNow;
            timeout ??= TimeSpan.FromMilliseconds(Constants.DefaultWhileTimeoutInMs);
            interval ??= TimeSpan.FromMilliseconds(Constants.DefaultWhileIntervalInMs);

            do
            {
                try
                {
                    var retryMethodResult = retryMethod.Invoke();
                    var shouldInvokeMoreTimes = checkMethod.Invoke(retryMethodResult);

                    if (shouldInvokeMoreTimes == false)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    // With ignoreException, a failed attempt counts as a miss and polling goes on.
                    // Otherwise the exception leaves the loop and reaches the caller.
                    if (ignoreException == false)
                    {
                        throw;
                    }
                }

                // The delay blocks the calling thread and does not observe the token, so
                // cancellation is noticed only after the current interval ends.
                Task.Delay(interval.Value).Wait();
            }
            while (!IsTimeoutReached(startTime, timeout.Value) && !token.IsCancellationRequested);

            // The timeout is checked first, so when both conditions hold only the timeout is
            // logged.
            if (IsTimeoutReached(startTime, timeout.Value))
            {
                Logger.Error($"Timeout ({timeout} minutes) was reached. Waiting aborted");
            }
            else if (token.IsCancellationRequested)
            {
                Logger.Message("Cancellation has been requested. Waiting aborted.");
            }

            return false;
        }

        private static bool IsTimeoutReached(DateTime startTime, TimeSpan timeout)
        {
            // A negative timeout means waiting with no limit, so the loop then ends only on
            // success or cancellation.
            if (timeout.TotalMilliseconds < 0)
            {
                return false;
            }

            // Example: with a 500 ms timeout started at t, a check at t + 501 ms gives true. At
            // exactly t + 500 ms it is still false, because the comparison is strict.
            return DateTime.UtcNow.Subtract(startTime) > timeout;
        }

        private static void ThrowExceptionIfOperationFailed(bool operationResult)
        {
            if (!operationResult)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Which button appears depends on the installation state. Three waits therefore run in
        /// parallel, each on its own thread, and share a local token that is separate from Ct.
        /// </summary>
        private async Task StartOperationDependingOnInstallationTypeAsync()
        {
            var cancellationSource = new CancellationTokenSource();
            var ct = cancellationSource.Token;
            try
            {
                var startBtnWaitTask = Task.Run(() =>
                {
                    return WaitUntilElementAppears(StartBtnId, ControlType.Button, ct) ? StartBtnId : null;
                });

                var startOverBtnWaitTask = Task.Run(() =>
                {
                    return WaitUntilElementAppears(StartOverBtnId, ControlType.Button, ct) ? StartOverBtnId : null;
                });

                var uninstallBtnWaitTask = Task.Run(() =>
                {
                    return WaitUntilElementAppears(UninstallBtnId, ControlType.Button, ct) ? UninstallBtnId : null;
                });

                // The waits never throw on cancellation, they return false. So each task completes
                // with its own id, or null when its wait ended without the button, and the first to
                // finish decides the button.
                var task = await Task.WhenAny(startBtnWaitTask, startOverBtnWaitTask, uninstallBtnWaitTask).ConfigureAwait(false);

                // If the first finished wait ended without its button, btnId is null. ClickButton
                // then logs an ArgumentException and returns false, and the throw below turns that
                // into a failed step.
                var btnId = await task.ConfigureAwait(false);

                // in order to release threads as first task is completed
                cancellationSource.Cancel();

                // Waiting for all three keeps the remaining threads from running on after the
                // method ends. After the cancel, each returns null at its next check, within about
                // one polling interval.
                await Task.WhenAll(startBtnWaitTask, startOverBtnWaitTask, uninstallBtnWaitTask).ConfigureAwait(false);

                ThrowExceptionIfOperationFailed(ClickButton(btnId));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                // The exception is logged here and rethrown, so ExecuteModeAsync logs it again and
                // returns ERROR.
                throw;
            }
            finally
            {
                // Cancelling again in finally also stops the waits when the code above throws
                // before reaching the first cancel.
                cancellationSource.Cancel();
                cancellationSource.Dispose();
            }
        }

        private async Task<WinExitCodes> GetSummaryExitCodeAsync(bool operationStatus)
        {
            // The reboot-required text counts only if it exists and is on screen. If it is
            // missing, the result is plain SUCCESS.
            var isRebootNeeded = await Task.Run(() => IsElementVisible("tbRebootRequired", ControlType.Text)).ConfigureAwait(false);

            // Cases: true with the reboot text on screen gives REBOOT_REQUIRED, true without it
            // gives SUCCESS, and false gives ERROR whatever the reboot text shows.
            if (operationStatus && isRebootNeeded)
            {
                // reboot is needed
                return WinExitCodes.REBOOT_REQUIRED;
            }

            if (operationStatus)
            {
                return WinExitCodes.SUCCESS;
            }

            return WinExitCodes.ERROR;
        }

        /// <summary>
        /// Drops the previous window first, so later lookups cannot reach a stale window. It then
        /// searches the desktop's direct children by automation id, waiting one interval before
        /// every try, until the window is found or the installer timeout passes.
        /// ElementNotAvailableException during a search is ignored so that the next try can run.
        /// </summary>
        private void HookUpToWindow(string windowId)
        {
            try
            {
                var startTime = DateTime.UtcNow;
                _installerAutomationElement = null;

                while (_installerAutomationElement == null && !IsTimeoutReached(startTime, TimeSpan.FromMilliseconds(Constants.DefaultInstallerTimeoutInMs)))
                {
                    Task.Delay(Constants.DefaultInstallerIntervalInMs).Wait();
                    try
                    {
                        _installerAutomationElement = AutomationElement.RootElement.FindFirst(TreeScope.Children, new PropertyCondition(AutomationElement.AutomationIdProperty, windowId));
                    }
                    catch (ElementNotAvailableException)
                    {
                    }
                }

                if (_installerAutomationElement == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Constants.Error_NoAutomationElementLocated, windowId));
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                // A missing window closes the whole application with ERROR rather than returning
                // to the caller.
                _appCloser.CloseApp(true, WinExitCodes.ERROR);
            }
        }

        /// <summary>
        /// Uses CancellationToken.None, so this wait is limited only by the default timeout and not
        /// by the shared token. A timed-out wait still attempts the click, which returns false if
        /// the button is absent.
        /// </summary>
        private bool CloseInstaller()
        {
            try
            {
                if (WaitUntilElementAppears(FinishBtnId, ControlType.Button, CancellationToken.None) == false)
                {
                    Logger.Message("Waiting for finish button has been aborted.");
                }

                return ClickButton(FinishBtnId);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while trying to close installer in passive mode.");
            }

            return false;
        }

        private bool WaitForOperationCompletion()
        {
            try
            {
                // Uses the default wait timeout. The header text appearing anywhere in the hooked
                // window counts as completion.
                var result = WaitUntilElementAppears("tbOperationCompleteHeader", ControlType.Text, Ct);

                if (result == false)
                {
                    Logger.Message("Waiting for operation completion has been aborted.");
                }

                return result;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while waiting for operation completion.");
            }

            return false;
        }

        private bool WaitForDriversPreparation()
        {
            try
            {
                // Complete preparation/scanning process is done when preparing text is not there any more
                var result = WaitUntilElementDisappears("tbPreparingDrivers", ControlType.Text, Ct);

                if (result == false)
                {
                    Logger.Message("Waiting for drivers preparation has been aborted.");
                }

                return result;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while waiting for drivers preparation.");
            }

            return false;
        }

        private bool BeginInstallation()
        {
            try
            {
                // Unlike AcceptTermsAndConditions, an aborted wait does not return early here. The
                // click is still tried and decides the result.
                if (WaitUntilElementAppears("btnBeginInstallation", ControlType.Button, Ct) == false)
                {
                    Logger.Message("Waiting for beginning installation has been aborted.");
                }

                return ClickButton("btnBeginInstallation");
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while beginning installation.");
            }

            return false;
        }

        private bool AcceptTermsAndConditions()
        {
            try
            {
                if (WaitUntilElementAppears(TermsAndConditionAcceptBtnId, ControlType.Button, Ct) == false)
                {
                    Logger.Message("Waiting for accepting terms and conditions has been aborted.");
                    // Returning here skips the click, so a timed-out wait fails the step.
                    return false;
                }

                return ClickButton(TermsAndConditionAcceptBtnId);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while accepting terms and conditions.");
            }

            return false;
        }

        private void AcceptIcipConsentIfNeeded()
        {
            try
            {
                // The one-second timeout makes the consent step optional. When the button does not
                // show up in time, the wait returns false, the click fails and logs, and the flow
                // continues.
                WaitUntilElementAppears(IcipConsentAcceptBtnId, ControlType.Button, Ct, TimeSpan.FromSeconds(1));
                ClickButton(IcipConsentAcceptBtnId);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while accepting ICIP consent.");
            }
        }

        /// <summary>
        /// Returns true once the element has gone from the window. Throws if no window is hooked up,
        /// or if the id is empty or the type is null.
        /// </summary>
        private bool WaitUntilElementDisappears(string automationId, ControlType elementType, CancellationToken token, TimeSpan? timeout = null)
        {
            // The default here is counted in minutes and replaces the millisecond default that the
            // While loop would otherwise use.
            timeout ??= TimeSpan.FromMinutes(Constants.DefaultWaitUntilTimeoutInMin);

            if (string.IsNullOrEmpty(automationId) || elementType == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Constants.Error_EitherElementCannotBeEmptyOrNull, nameof(automationId), nameof(elementType)));
            }

            if (_installerAutomationElement != null)
            {
                var currentBtnCondition = new AndCondition(
                    new PropertyCondition(AutomationElement.AutomationIdProperty, automationId),
                    new PropertyCondition(AutomationElement.ControlTypeProperty, elementType));
                // Polling stops with true once FindFirst returns null, so an element that is
                // absent on the very first lookup counts as already gone.
                var result = WhileNotNull(() => _installerAutomationElement.FindFirst(TreeScope.Descendants, currentBtnCondition), token, timeout);

                if (result == false)
                {
                    Logger.Message($"Waiting until automation element \"{automationId}\" is visible has been aborted. Reason: Look previous message.");
                }

                return result;
            }

            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Constants.Error_NoAutomationElementLocated, automationId));
        }

        /// <summary>
        /// Returns true once the element has appeared in the window. Same preconditions as
        /// WaitUntilElementDisappears.
        /// </summary>
        private bool WaitUntilElementAppears(string automationId, ControlType elementType, CancellationToken token, TimeSpan? timeout = null)
        {
            timeout ??= TimeSpan.FromMinutes(Constants.DefaultWaitUntilTimeoutInMin);

            if (string.IsNullOrEmpty(automationId) || elementType == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Constants.Error_EitherElementCannotBeEmptyOrNull, nameof(automationId), nameof(elementType)));
            }

            if (_installerAutomationElement != null)
            {
                var currentBtnCondition = new AndCondition(
                    new PropertyCondition(AutomationElement.AutomationIdProperty, automationId),
                    new PropertyCondition(AutomationElement.ControlTypeProperty, elementType));

                // Exceptions from FindFirst are not ignored here, so an error during a lookup
                // reaches the caller of this method.
                var result = WhileNull(() => _installerAutomationElement.FindFirst(TreeScope.Descendants, currentBtnCondition), token, timeout);

                if (result == false)
                {
                    Logger.Message($"Waiting until automation element \"{automationId}\" is not visible has been aborted. Reason: Look previous message.");
                }

                return result;
            }

            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Constants.Error_NoAutomationElementLocated, automationId));
        }

        private bool ClickButton(string btnAutomationId)
        {
            try
            {
                if (string.IsNullOrEmpty(btnAutomationId))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Constants.Error_ElementCannotBeEmptyOrNull, nameof(btnAutomationId)));
                }

                if (_installerAutomationElement != null)
                {
                    var currentBtnCondition = new PropertyCondition(AutomationElement.AutomationIdProperty, btnAutomationId);
                    // Matching uses only the automation id, so the control type is checked
                    // separately below and a non-button with that id is rejected.
                    var button = _installerAutomationElement.FindFirst(TreeScope.Descendants, currentBtnCondition);

                    if (button == null || !button.Current.ControlType.Equals(ControlType.Button))
                    {
                        throw new InvalidOperationException("No such button element found: " + btnAutomationId);
                    }

                    // The click goes through the Invoke pattern, so it works without moving the
                    // mouse or focusing the window.
                    var invokePattern = button.GetCurrentPattern(InvokePattern.Pattern) as InvokePattern;
                    invokePattern.Invoke();
                    return true;
                }

                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Constants.Error_NoAutomationElementLocated, btnAutomationId));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }

        /// <summary>
        /// Polls for up to the existence timeout in seconds. Exceptions are ignored, so a lookup
        /// that fails in a changing tree is retried instead of reported as an error. A token
        /// already cancelled through Ct still allows one lookup.
        /// </summary>
        private bool ElementExists(string automationId, ControlType elementType)
        {
            try
            {
                if (string.IsNullOrEmpty(automationId) || elementType == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Constants.Error_EitherElementCannotBeEmptyOrNull, nameof(automationId), nameof(elementType)));
                }

                if (_installerAutomationElement != null)
                {
                    var currentBtnCondition = new AndCondition(
                        new PropertyCondition(AutomationElement.AutomationIdProperty, automationId),
                        new PropertyCondition(AutomationElement.ControlTypeProperty, elementType));

                    return WhileNull(
                        () => _installerAutomationElement.FindFirst(TreeScope.Descendants, currentBtnCondition),
                        Ct,
                        TimeSpan.FromSeconds(Constants.DefaultIsElementExistsTimeoutInSec),
                        ignoreException: true);
                }

                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Constants.Error_NoAutomationElementLocated, automationId));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }

        /// <summary>
        /// Looks the element up twice: ElementExists waits for it, and then a fresh FindFirst reads
        /// IsOffscreen. If the second lookup finds nothing, btn is null, the comparison null ==
        /// false is false, and the element counts as not visible.
        /// </summary>
        private bool IsElementVisible(string automationId, ControlType elementType)
        {
            try
            {
                if (string.IsNullOrEmpty(automationId) || elementType == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Constants.Error_EitherElementCannotBeEmptyOrNull, nameof(automationId), nameof(elementType)));
                }

                if (_installerAutomationElement != null)
                {
                    if (ElementExists(automationId, elementType))
                    {
                        var btnCondition = new AndCondition(
                        new PropertyCondition(AutomationElement.AutomationIdProperty, automationId),
                        new PropertyCondition(AutomationElement.ControlTypeProperty, elementType));

                        var btn = _installerAutomationElement?.FindFirst(TreeScope.Descendants, btnCondition);

                        return btn?.Current.IsOffscreen == false;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }
    }
}
