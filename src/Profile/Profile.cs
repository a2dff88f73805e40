/*
 * Base for settings profiles. It holds the file name and a read-only flag, two guards that throw
 * InvalidOperationException when either is unusable, and a helper that raises Changing before a
 * change and Changed after it. A subclass asks first with changing set to true and goes on only if
 * the helper returns true. The tests show that a cancelled Changing leaves the value and the file
 * untouched.
 */
using System;

namespace OA.Common.Profile
{
    /// <summary>
    /// Base of the settings profiles: the file they use, read-only state and change events.
    /// </summary>
    internal abstract class Profile
    {
        public event EventHandler<ProfileChangingArgs> Changing;
        public event EventHandler<ProfileChangeArgs> Changed;

        protected Profile() {; }

        protected Profile(string fileName)
        {
            Name = fileName;
        }

        /// <summary>
        /// Only Name and ReadOnly are copied, because event handlers belong to each instance, so a
        /// copy starts with no Changing or Changed subscribers.
        /// </summary>
        protected Profile(Profile profile)
        {
            Name = profile.Name;
            ReadOnly = profile.ReadOnly;
        }

        public string Name { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// A null or empty Name fails here, so a profile built with the parameterless constructor
        /// throws on its first read.
        /// </summary>
        protected void VerifyName()
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new InvalidOperationException("The profile has no Name.");
            }
        }

        protected void VerifyNotReadOnly()
        {
            if (ReadOnly)
            {
                throw new InvalidOperationException("The profile is read-only.");
            }
        }

        /// <summary>
        /// Raises Changing when changing is true, else Changed. Returns false only when a
        /// Changing handler cancelled.
        /// </summary>
        protected bool RaiseChangeEvent(bool changing, ProfileChangeType changeType, string section, string entry, object value)
        {
            // One args object goes to every Changing handler in turn, so the Cancel value left by
            // the last handler decides. With no subscribers, Cancel stays false and the method
            // returns true.
            if (changing)
            {
                ProfileChangingArgs args = new ProfileChangingArgs(changeType, section, entry, value);
                Changing?.Invoke(this, args);
                return !args.Cancel;
            }
            // Changed is only a notice and cannot be cancelled, so this branch always returns
            // true.
            Changed?.Invoke(this, new ProfileChangeArgs(changeType, section, entry, value));
            return true;
        }
    }

    internal class ProfileChangeArgs : EventArgs
    {
        public ProfileChangeArgs(ProfileChangeType changeType, string section, string entry, object value)
        {
            ChangeType = changeType;
            Section = section;
            Entry = entry;
            Value = value;
        }

        public ProfileChangeType ChangeType { get; }
        public string Section { get; }
        public string Entry { get; }
        public object Value { get; }
    }

    internal class ProfileChangingArgs : ProfileChangeArgs
    {
        public ProfileChangingArgs(ProfileChangeType changeType, string section, string entry, object value)
            : base(changeType, section, entry, value) {; }

        public bool Cancel { get; set; }
    }
}
