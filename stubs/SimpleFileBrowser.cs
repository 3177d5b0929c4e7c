// Stand-in for the SimpleFileBrowser asset's file dialog: only what src/ calls. A dialog prints its title on
// standard output and reads the chosen path as one line from standard input; an empty line or the end of
// input cancels.
using System;
using System.IO;
using UnityEngine;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public enum PickMode { Files }

        public delegate void OnSuccess(string[] paths);
        public delegate void OnCancel();

        /// <summary>A shortcut in the dialog's side bar, which a console dialog has not.</summary>
        public static void AddQuickLink(string name, string path, Sprite icon)
        {
        }

        public static void ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
        {
            Show(onSuccess, onCancel, title, true);
        }

        public static void ShowSaveDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string saveButtonText)
        {
            Show(onSuccess, onCancel, title, false);
        }

        static void Show(OnSuccess onSuccess, OnCancel onCancel, string title, bool mustExist)
        {
            Console.WriteLine(title + ": a path, or an empty line to cancel");
            string path;
            // A load dialog takes only a file that exists, and stays open until it gets one.
            while ((path = Console.In.ReadLine()) is { Length: > 0 } && mustExist && !File.Exists(path))
            {
                Console.WriteLine("no such file: " + path);
            }
            if (string.IsNullOrEmpty(path))
            {
                onCancel?.Invoke();
            }
            else
            {
                onSuccess(new[] { path });
            }
        }
    }
}
