/*
 * Stands in for the program's dialogs by answering file prompts from a queue that the test fills
 * and by recording every dialog and message shown instead of opening windows. Tests read the
 * public lists afterwards to check what the program asked for.
 */
using System;
using System.Collections.Generic;
using CSharp.Wpf;

namespace Workbench.Tests
{
    /// <summary>
    /// Answers the program's dialogs as a test says and records what they were asked.
    /// </summary>
    internal class TestDialogService : IDialogService
    {
        public readonly Queue<string> FilePaths = new Queue<string>();
        public readonly List<object> ShownViewModels = new List<object>();
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// A hook a test can set to act on a dialog while it is shown; by default it does nothing.
        /// </summary>
        public Action<object> OnModalDialog = viewModel => { };

        public void ShowModalDialog(object owner, object viewModel, string title = null)
        {
            ShownViewModels.Add(viewModel);
            OnModalDialog(viewModel);
        }

        public string ShowFileSelectionDialog(string filter, string initialDirectory)
        {
            // Queue.Dequeue throws on an empty queue, so a test that forgets to queue a path fails
            // instead of getting a null.
            return FilePaths.Dequeue();
        }

        public string ShowFileSaveDialog(string filter, string initialDirectory)
        {
            return FilePaths.Dequeue();
        }

        public void ShowMessageBox(object owner, string text, string caption, MessageButton button, MessageImage image)
        {
            // Keeps only the text, so tests compare messages without caption, buttons or image.
            Messages.Add(text);
        }
    }
}
