// Stand-in for the B&R PVI library (BR.AN.PviServices): the arguments of the events that the
// stand-in objects raise (connected, disconnected, error, value written, value changed).
using System;

namespace BR.AN.PviServices
{
    /// <summary>
    /// Names the object an event comes from, the action it reports and, on failure, the error.
    /// ErrorCode 0 means success.
    /// </summary>
    public class PviEventArgs : EventArgs
    {
        public PviEventArgs(string name, string action, int errorCode = 0, string errorText = "")
        {
            Name = name;
            Action = action;
            ErrorCode = errorCode;
            ErrorText = errorText;
        }

        public string Name { get; private set; }

        public string Action { get; private set; }

        public int ErrorCode { get; private set; }

        public string ErrorText { get; private set; }
    }

    /// <summary>
    /// Carries the member paths, relative to the variable's address, whose values changed.
    /// </summary>
    public class VariableEventArgs : PviEventArgs
    {
        public VariableEventArgs(string name, string[] changedMembers)
            : base(name, "ValueChanged")
        {
            ChangedMembers = changedMembers;
        }

        public string[] ChangedMembers { get; private set; }
    }
}
