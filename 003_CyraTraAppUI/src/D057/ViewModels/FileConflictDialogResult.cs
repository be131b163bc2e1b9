/*
 * Holds result types. ConflictActionPlan pairs one conflict item with the action chosen for it.
 * FileConflictDialogResult carries the per-row plan and the skip-same-date-and-size setting back
 * to the caller of the conflict dialog.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyraTra.AppUI.D057.ViewModels
{
    public sealed class ConflictActionPlan
    {
        public ConflictActionPlan(FileConflictItem item, ConflictAction action)
        {
            Item = item;
            Action = action;
        }

        public FileConflictItem Item { get; }
        public ConflictAction Action { get; }
    }

    public sealed class FileConflictDialogResult
    {
        public FileConflictDialogResult(IReadOnlyList<ConflictActionPlan> plan, bool skipSame)
        {
            Plan = plan;
            SkipSameDateAndSize = skipSame;
        }

        public IReadOnlyList<ConflictActionPlan> Plan { get; }
        public bool SkipSameDateAndSize { get; }
    }
}
