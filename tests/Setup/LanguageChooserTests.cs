/*
 * Drives the setup's language chooser form against a temp tree. Staged language files sit under an
 * application data folder redirected through XDG_CONFIG_HOME, and installed files sit in the
 * LanguageFiles folder beside the Setup.exe path the chooser is given. A language counts as
 * complete only when its base, Diagnose, Messages and Softkeys XML files are all staged. The
 * form's private button handlers and OnClosing run through reflection, while a timer answers the
 * message boxes they raise.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Soldetia.Tests.Setup
{
    /// <summary>
    /// The form needs an X display (xvfb-run) and MONO_IOMAP=all for its backslash paths.
    /// </summary>
    public class LanguageChooserTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "LanguageChooserTests" + Guid.NewGuid().ToString("N"));
        private readonly string _staged;
        private readonly string _installed;

        public LanguageChooserTests()
        {
            // The staged files are read from the application data folder, which Mono takes from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_root, "config"));
            // The staged folder lies at a fixed path below the application data folder.
            _staged = Directory.CreateDirectory(Path.Combine(_root, "config", "Mellavio", "PC7000", "LanguageFiles", "Temp")).FullName;
            _installed = Directory.CreateDirectory(Path.Combine(_root, "app", "LanguageFiles")).FullName;
            // Staged files all contain "new" and installed ones "old", so the asserts can tell a
            // copied file from a kept one.
            foreach (var language in new[] { "de-DE", "en-GB", "fr-FR", "it-IT", "pl-PL" })
            {
                foreach (var part in new[] { ".Diagnose", ".Messages", ".Softkeys", "" })
                {
                    File.WriteAllText(Path.Combine(_staged, language + part + ".xml"), "new");
                }
            }
            // es-ES lacks its Softkeys file, so it is incomplete.
            foreach (var part in new[] { ".Diagnose", ".Messages", "" })
            {
                File.WriteAllText(Path.Combine(_staged, "es-ES" + part + ".xml"), "new");
            }
            // pl-PL is installed already.
            File.WriteAllText(Path.Combine(_installed, "pl-PL.xml"), "old");
            // pl-PL has a base file and a Messages file installed, but no Diagnose or Softkeys
            // file.
            File.WriteAllText(Path.Combine(_installed, "pl-PL.Messages.xml"), "old");
        }

        public void Dispose()
        {
            // The variable is process-wide, so it is cleared before the tree is removed.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Directory.Delete(_root, true);
        }

        [Fact]
        public void OffersOnlyCompleteLanguagesOtherThanGermanAndEnglish()
        {
            using (var chooser = new Soldetia.Setup.LanguageChooser.LanguageChooser(Path.Combine(_root, "app", "Setup.exe")))
            {
                // German and English are never offered, es-ES is incomplete, and pl-PL is listed
                // even though it is already installed.
                Assert.Equal(new[] { "fr-FR", "it-IT", "pl-PL" }, chooser.checkedListBox1.Items.Cast<string>());
            }
        }

        [Fact]
        public void InstallCopiesGermanEnglishTheChosenAndTheInstalledLanguages()
        {
            var chooser = new Soldetia.Setup.LanguageChooser.LanguageChooser(Path.Combine(_root, "app", "Setup.exe"));
            // Item 0 is fr-FR, the first offered language.
            chooser.checkedListBox1.SetItemChecked(0, true);
            Invoke(chooser, "Btn_AddLanguage", null, EventArgs.Empty);
            AnswerMessageBoxes(() => Invoke(chooser, "Btn_InstallLanguage", null, EventArgs.Empty));

            Assert.True(File.Exists(Path.Combine(_installed, "de-DE.Softkeys.xml")));
            Assert.True(File.Exists(Path.Combine(_installed, "en-GB.xml")));
            Assert.True(File.Exists(Path.Combine(_installed, "fr-FR.Diagnose.xml")));
            // it-IT was offered but not chosen, so it is not copied.
            Assert.False(File.Exists(Path.Combine(_installed, "it-IT.xml")));
            // An installed language gets its base file anew and keeps its own dotted files.
            Assert.Equal("new", File.ReadAllText(Path.Combine(_installed, "pl-PL.xml")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(_installed, "pl-PL.Messages.xml")));
            // pl-PL's missing Softkeys file is added from the staged files.
            Assert.True(File.Exists(Path.Combine(_installed, "pl-PL.Softkeys.xml")));
        }

        [Fact]
        public void CancelRestoresGermanEnglishAndTheInstalledLanguagesOnly()
        {
            var chooser = new Soldetia.Setup.LanguageChooser.LanguageChooser(Path.Combine(_root, "app", "Setup.exe"));
            chooser.checkedListBox1.SetItemChecked(0, true);
            Invoke(chooser, "Btn_AddLanguage", null, EventArgs.Empty);
            // Closing with Yes installs only German, English and the already installed pl-PL;
            // fr-FR is left out even though it was added.
            AnswerMessageBoxes(() => Invoke(chooser, "OnClosing", new CancelEventArgs()));

            Assert.True(File.Exists(Path.Combine(_installed, "de-DE.xml")));
            Assert.True(File.Exists(Path.Combine(_installed, "en-GB.Messages.xml")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(_installed, "pl-PL.xml")));
            Assert.False(File.Exists(Path.Combine(_installed, "fr-FR.xml")));
        }

        [Fact]
        public void AnsweringNoToTheCancelPromptKeepsTheChooserOpen()
        {
            var chooser = new Soldetia.Setup.LanguageChooser.LanguageChooser(Path.Combine(_root, "app", "Setup.exe"));
            var closing = new CancelEventArgs();
            // Answering No sets Cancel, so the form stays open and nothing is copied.
            AnswerMessageBoxes(() => Invoke(chooser, "OnClosing", closing), DialogResult.No);

            Assert.True(closing.Cancel);
            Assert.False(File.Exists(Path.Combine(_installed, "de-DE.xml")));
        }

        private static void Invoke(Form chooser, string method, params object[] args)
        {
            // The handlers are private instance methods, hence the NonPublic lookup.
            chooser.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chooser, args);
        }

        /// <summary>
        /// Runs the action while a timer answers every message box it shows with the given answer,
        /// by default Yes (or OK).
        /// </summary>
        private static void AnswerMessageBoxes(Action action, DialogResult answer = DialogResult.Yes)
        {
            // A Forms timer ticks through the message loop that a modal message box runs, so it
            // can answer the box on the same thread. Setting DialogResult closes a modal form, and
            // disposal stops the timer once the action returns.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
        }
    }
}
