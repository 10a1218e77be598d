/*
 * COM-visible dual interface with a settable Office ribbon UI reference, so COM clients can read
 * or assign it.
 */
using System;
using System.Runtime.InteropServices;

namespace TelveZa
{
    [CLSCompliant(false), ComVisible(true), Guid("43189577-8667-4c8f-8167-EBF23CC285CB"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRibbonConnector
    {
        Microsoft.Office.Core.IRibbonUI Ribbon
        {
            get;
            set;
        }
    }
}
