/*
 * Declares the Windows Firewall COM interfaces and enums as embedded, type-equivalent interop
 * types, so the program can reach the firewall without a separate interop assembly. Callers follow
 * a chain of getters: INetFwMgr.LocalPolicy gives an INetFwPolicy, its CurrentProfile gives an
 * INetFwProfile, and the profile exposes the GloballyOpenPorts and AuthorizedApplications
 * collections. Each collection can be enumerated and has Add and Remove. INetFwOpenPort and
 * INetFwAuthorizedApplication describe single entries by name, protocol or image path, scope, IP
 * version and enabled state. The _VtblGap members reserve vtable slots so that each declared
 * member is called at its correct slot position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// this references COM library NetFwTypeLib

namespace NetFwTypeLib
{
    [ComImport, TypeIdentifier, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("644EFD52-CCF9-486C-97A2-39F352570B30"), ComImport, TypeIdentifier]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        /// <summary>
        /// Reserves one slot ahead of Add so that Add and Remove map to their real vtable
        /// positions; removing it would shift every later call onto the wrong method.
        /// </summary>
        void _VtblGap1_1();

        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwAuthorizedApplication app);

        [DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string imageFileName);
    }

    [ComImport, TypeIdentifier, Guid("C0E9D7FA-E07E-430A-B19A-090CE82D92E2")]
    public interface INetFwOpenPorts : IEnumerable
    {
        void _VtblGap1_1();

        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwOpenPort Port);

        [DispId(3)]
        void Remove([In] int portNumber, [In] NET_FW_IP_PROTOCOL_ ipProtocol);
    }

    [ComImport, TypeIdentifier, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    public interface INetFwProfile
    {
        /// <summary>
        /// Skips eleven slots before GloballyOpenPorts, and _VtblGap2_1 skips one more before
        /// AuthorizedApplications; the gaps must match the COM layout exactly.
        /// </summary>
        void _VtblGap1_11();
        INetFwOpenPorts GloballyOpenPorts { [DispId(8)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        void _VtblGap2_1();
        INetFwAuthorizedApplications AuthorizedApplications { [DispId(10)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7"), TypeIdentifier]
    public interface INetFwOpenPort
    {
        string Name { [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        NET_FW_IP_VERSION_ IpVersion { [DispId(2)]
        get; [DispId(2)] [param: In] set; }

        NET_FW_IP_PROTOCOL_ Protocol { [DispId(3)]
        get; [DispId(3)] [param: In] set; }

        int Port { [DispId(4)]
        get; [DispId(4)] [param: In] set; }

        NET_FW_SCOPE_ Scope { [DispId(5)]
        get; [DispId(5)] [param: In] set; }

        /// <summary>
        /// Skips the slots between Scope and Enabled, which is why Enabled has DispId 7 rather than
        /// 6.
        /// </summary>
        void _VtblGap1_2();

        bool Enabled { [DispId(7)]
        get; [DispId(7)] [param: In] set; }
    }

    [ComImport, Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050"), TypeIdentifier]
    public interface INetFwAuthorizedApplication
    {
        string Name { [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        string ProcessImageFileName { [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(2)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        NET_FW_IP_VERSION_ IpVersion { [DispId(3)]
        get; [DispId(3)] [param: In] set; }

        NET_FW_SCOPE_ Scope { [DispId(4)]
        get; [DispId(4)] [param: In] set; }

        void _VtblGap1_2();

        bool Enabled { [DispId(6)]
        get; [DispId(6)] [param: In] set; }
    }

    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), ComImport, TypeIdentifier]
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_PROTOCOL_")]
    public enum NET_FW_IP_PROTOCOL_
    {
        /// <summary>
        /// TCP and UDP use their IP protocol numbers (6 and 17); ANY is 256, outside the one-byte
        /// protocol range, so it cannot collide with a real protocol.
        /// </summary>
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 0x11,
        NET_FW_IP_PROTOCOL_ANY = 0x100
    }

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_SCOPE_")]
    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL = 0,
        NET_FW_SCOPE_LOCAL_SUBNET = 1,
        NET_FW_SCOPE_CUSTOM = 2,
        /// <summary>
        /// The MAX members of this enum and NET_FW_IP_VERSION_ mark the end of the valid range and
        /// are not meant as settings.
        /// </summary>
        NET_FW_SCOPE_MAX = 3
    }

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_VERSION_")]
    public enum NET_FW_IP_VERSION_
    {
        NET_FW_IP_VERSION_V4 = 0,
        NET_FW_IP_VERSION_V6 = 1,
        NET_FW_IP_VERSION_ANY = 2,
        NET_FW_IP_VERSION_MAX = 3
    }


}
