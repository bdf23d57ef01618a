/*
 * Wraps a cancel (0) or confirm (1) choice for the action bar. The public constructor accepts any
 * int, and a value other than 0 or 1 is neither cancel nor confirm.
 */
using UniRx;
using UnityEngine;

namespace Quadevel.Presentation.Views
{
    public class ActionEvent
    {
        private const int Cancel = 0;
        private const int Confirm = 1;
        private readonly int action;

        public ActionEvent(int action)
        {
            this.action = action;
        }

        public static ActionEvent FromCancel()
        {
            return new ActionEvent(Cancel);
        }

        public static ActionEvent FromConfirm()
        {
            return new ActionEvent(Confirm);
        }

        public bool IsCancel()
        {
            return Cancel.Equals(action);
        }

        public bool IsConfirm()
        {
            return Confirm.Equals(action);
        }
    }
}
