/*
 * Holds one folder's settings as public fields and lets instances be compared and copied. Equality
 * looks only at the offline flag, the limit and the two limit flags, so instances that differ only
 * in name, IDs or path compare equal.
 */
using System;

namespace TelveZa
{
    class CFolderSettings : IEquatable<CFolderSettings>, ICloneable
    {
        public string FolderName;
        public string ID;
        public string FolderID;
        public string Path;
        public int Limit;
        public bool IsLimited;
        public bool IsDateLimited;
        public bool IsOffline;
        /// <summary>
        /// Ctor
        /// </summary>
        public CFolderSettings()
        {
            FolderName = "";
            ID = "";
            FolderID = "";
            Path = "";
            Limit = 0;
            IsLimited = false;
            IsDateLimited = false;
            IsOffline = false;
        }
        #region IEquatable Members

        public bool Equals(CFolderSettings other)
        {
            if (IsOffline == other.IsOffline && 
                    Limit == other.Limit && 
                    IsLimited == other.IsLimited && 
                    IsDateLimited == other.IsDateLimited) return true;
            return false;
        }

        public override bool Equals(object obj)
        {
            // A null argument yields false, since the base comparison is by reference; a non-null
            // object of another type throws InvalidCastException instead of returning false.
            if (obj == null) return base.Equals(obj);

            if (!(obj is CFolderSettings)) 
                throw new InvalidCastException("The 'obj' argument is not a CFolderSettings object.");
            else 
                return Equals(obj as CFolderSettings);
        }
        #endregion // IEquatable

        #region ICloneable Members

        public CFolderSettings Clone()
        {
            return (CFolderSettings) ((ICloneable)this).Clone();
        }

        object ICloneable.Clone()
        {
            // Copies every field into a new instance; the fields are strings, an int and bools, so
            // the copy shares nothing mutable with the source.
            return this.MemberwiseClone();

        }
        #endregion

    }
}
