// Stand-in for the old stand-alone Win32 security wrapper (Microsoft.Win32.Security.dll, not served
// anywhere): the security descriptors, DACLs and tokens its callers use, written over
// System.Security.AccessControl and System.Security.Principal. Where the runtime cannot read or write
// a file's ACL (Mono on Linux), the call throws and the caller's own catch reports it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Microsoft.Win32.Security
{
    [Flags]
    public enum SECURITY_INFORMATION
    {
        OWNER = 1,
        DACL = 4,
        DACL_SECURITY_INFORMATION = DACL
    }

    [Flags]
    public enum AccessType : uint
    {
        GENERIC_ALL = 0x10000000,
        GENERIC_WRITE = 0x40000000,
        GENERIC_READ = 0x80000000
    }

    [Flags]
    public enum AceFlags : byte
    {
        OBJECT_INHERIT_ACE = 1,
        CONTAINER_INHERIT_ACE = 2
    }

    [Flags]
    public enum TokenAccessType
    {
        TOKEN_QUERY = 8,
        TOKEN_QUERY_SOURCE = 16
    }

    public class Sid
    {
        internal Sid(IdentityReference identity)
        {
            Identity = identity;
        }

        internal IdentityReference Identity { get; private set; }

        public override bool Equals(object obj)
        {
            Sid other = obj as Sid;
            return other != null && Equals(Identity, other.Identity);
        }

        public override int GetHashCode()
        {
            return Identity != null ? Identity.GetHashCode() : 0;
        }
    }

    public static class Sids
    {
        /// <summary>Everyone.</summary>
        public static Sid World
        {
            get { return new Sid(new SecurityIdentifier(WellKnownSidType.WorldSid, null)); }
        }
    }

    /// <summary>
    /// An access-allowed entry: the generic rights of the sid, inherited as the flags say.
    /// </summary>
    public class AceAccessAllowed
    {
        private readonly FileSystemAccessRule rule;

        public AceAccessAllowed(Sid sid, AccessType accessType, AceFlags flags)
        {
            FileSystemRights rights = 0;
            if ((accessType & AccessType.GENERIC_ALL) != 0)
                rights |= FileSystemRights.FullControl;
            if ((accessType & AccessType.GENERIC_READ) != 0)
                rights |= FileSystemRights.Read;
            if ((accessType & AccessType.GENERIC_WRITE) != 0)
                rights |= FileSystemRights.Write;
            InheritanceFlags inheritance = InheritanceFlags.None;
            if ((flags & AceFlags.OBJECT_INHERIT_ACE) != 0)
                inheritance |= InheritanceFlags.ObjectInherit;
            if ((flags & AceFlags.CONTAINER_INHERIT_ACE) != 0)
                inheritance |= InheritanceFlags.ContainerInherit;
            rule = new FileSystemAccessRule(sid.Identity, rights, inheritance, PropagationFlags.None, AccessControlType.Allow);
        }

        internal FileSystemAccessRule Rule
        {
            get { return rule; }
        }
    }

    /// <summary>
    /// The entries added to a descriptor's DACL; they are written with the descriptor.
    /// </summary>
    public class Dacl
    {
        internal readonly List<AceAccessAllowed> Added = new List<AceAccessAllowed>();

        public void AddAce(AceAccessAllowed ace)
        {
            Added.Add(ace);
        }
    }

    public class SecurityDescriptor
    {
        private readonly FileSystemSecurity security;
        private Dacl dacl = new Dacl();

        private SecurityDescriptor(FileSystemSecurity security)
        {
            this.security = security;
        }

        /// <summary>
        /// Reads the security of a file or a folder.
        /// </summary>
        public static SecurityDescriptor GetFileSecurity(string path, SECURITY_INFORMATION information)
        {
            AccessControlSections sections = (information & SECURITY_INFORMATION.OWNER) != 0 ? AccessControlSections.Owner : AccessControlSections.Access;
            if (Directory.Exists(path))
                return new SecurityDescriptor(Directory.GetAccessControl(path, sections));
            return new SecurityDescriptor(File.GetAccessControl(path, sections));
        }

        public Dacl Dacl
        {
            get { return dacl; }
        }

        public Sid Owner
        {
            get { return new Sid(security.GetOwner(typeof(SecurityIdentifier))); }
        }

        public void SetDacl(Dacl dacl)
        {
            this.dacl = dacl;
        }

        /// <summary>
        /// Adds the DACL's new entries to the file's or folder's security and writes it.
        /// </summary>
        public void SetFileSecurity(string path, SECURITY_INFORMATION information)
        {
            foreach (AceAccessAllowed ace in dacl.Added)
                security.AddAccessRule(ace.Rule);
            if (security is DirectorySecurity)
                Directory.SetAccessControl(path, (DirectorySecurity)security);
            else
                File.SetAccessControl(path, (FileSecurity)security);
        }
    }

    public class AccessToken
    {
        internal AccessToken(Sid owner)
        {
            Owner = owner;
        }

        public Sid Owner { get; private set; }
    }

    public static class AccessTokenProcess
    {
        /// <summary>
        /// The token of a process of this user; only the own process can be opened here.
        /// </summary>
        public static AccessToken TryOpenToken(int processId, TokenAccessType access)
        {
            if (processId != Process.GetCurrentProcess().Id)
                throw new UnauthorizedAccessException("Only the token of the own process can be opened.");
            return new AccessToken(new Sid(WindowsIdentity.GetCurrent().User));
        }
    }
}
