/*
 * Base for native-handle wrappers: subclasses set _pImpl, others read it through Impl, and each
 * subclass's Dispose releases it.
 */
using System;

namespace LanmeTra {
   /// <summary>
   /// SuImgProcDllObject
   /// </summary>
   public abstract class SuImgProcDllObject: IDisposable {
      protected nint _pImpl;
      public abstract void Dispose ();
      public nint Impl { get { return _pImpl; } }
   }
}
