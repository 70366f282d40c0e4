/*
 * Represents one configured action and its package, tracks the action's status and error text, and
 * notifies listeners through events whenever either value is assigned. Handlers receive the shared
 * EventArg when it is set, or EventArgs.Empty when it is not. Description returns an explicitly
 * assigned text, or otherwise builds one from the action summary and the fields that fit the
 * action type.
 */
using System;
using static McalIntegration.ConfigReader;


namespace McalIntegration
{
    /// <summary>
    /// Carries two untyped values that ActionSet passes to its StatusChanged and ErrorChanged
    /// handlers.
    /// </summary>
    public class ActionSetEventArgs : EventArgs
    {
        public object Arg1 = null;
        public object Arg2 = null;
        public ActionSetEventArgs(object obj1, object obj2)
        { Arg1 = obj1; Arg2 = obj2; }
    }

    public class ActionSet
    {
        private string _Description = "";
        public ConfigActionInterface Action;
        public McalPackage McalPackage { get; set; }

        public enum StatusType { Waiting, Running, Finished, Failed, NothingDone };
        public ActionSetEventArgs EventArg { get; set; }

        private StatusType pStatus = StatusType.Waiting;
        public StatusType Status
        {
            get { return pStatus; }
            // Raises StatusChanged on every assignment, even when the new value equals the old
            // one.
            set
            {
                pStatus = value;
                OnStatusChanged();
            }
        }
        public event EventHandler StatusChanged;

        protected virtual void OnStatusChanged()
        {
            if (null != StatusChanged)
            {
                // The return keeps handlers from running a second time with EventArgs.Empty.
                if (null != EventArg)
                {
                    StatusChanged(this, EventArg);
                    return;
                }
                StatusChanged(this, EventArgs.Empty);
            }
        }



        private string pError = "";
        public string Error
        {
            get { return pError; }
            // Like Status, each assignment raises ErrorChanged whether or not the text changed.
            set
            {
                pError = value;
                OnErrorChanged();
            }
        }
        public event EventHandler ErrorChanged;

        protected virtual void OnErrorChanged()
        {

            if (null != ErrorChanged)
            {
                if (null != EventArg)
                {
                    ErrorChanged(this, EventArg);
                    return;
                }
                ErrorChanged(this, EventArgs.Empty);
            }
        }

        public string Description
        {
            get
            {
                // A non-empty assigned description wins over the computed one, and assigning ""
                // brings the computed text back.
                if (_Description != "")
                    return _Description;
                string text="";
 
                // Action must be non-null here, and the package cases also read McalPackage, so it
                // must be set for those types.
                switch (Action.ActionType)
                {
                    case ConfigActionTypes.ActionCopyPackage:
                        // For example, summaries "Copy" and "Pkg" give "Copy: Pkg" followed by a
                        // new line and "  source: " with the absolute copy path.
                        text = Action.Summary + ": " + McalPackage.Summary + "\n  source: " + McalPackage.CopyFrom_Abs;
                        break;
                    case ConfigActionTypes.ActionRemovePackage:
                        text = Action.Summary + ": " + McalPackage.Summary + "\n  path: " + McalPackage.PathInSip_Rel;
                        break;
                    case ConfigActionTypes.ActionCopyPattern:
                        text = Action.Summary + ": " + McalPackage.Summary;
                        break;
                    case ConfigActionTypes.ActionRemovePattern:
                        text = Action.Summary + ": " + McalPackage.Summary;
                        break;
                    case ConfigActionTypes.ActionPatchFile:
                        text = Action.Summary;
                        break;
                    case ConfigActionTypes.ActionRenameFile:
                        text = Action.Summary;
                        break;
                    case ConfigActionTypes.ActionDefVar:
                        // The casts here and in the ActionRemove case throw InvalidCastException
                        // if Action's runtime type does not match its ActionType.
                        if (((ConfigActionDefVar)Action).LookForPathPattern != "")
                        {
                            if (Status == StatusType.Finished)
                                text = Action.Summary;
                            else
                                text = Action.Summary;
                        }
                        else
                            text = Action.Summary;
                        break;
                    case ConfigActionTypes.ActionRemove:
                        text = Action.Summary + ": \n  path: " + ((ConfigActionRemove)Action).PathRel;
                        break;
                    default:
                        text = Action.Summary;
                        break;
                }
                return text;
            }
            set { _Description = value; }
        }

    }
}
