/*
 * Groups the storage, shell and network services behind one COM-visible object, so a COM client
 * reaches each of them through a property.
 */
using System.Runtime.InteropServices;
using Peldador.Loophole.NetFramework.Storage;
using Peldador.Loophole.NetFramework.Shell;
using Peldador.Loophole.NetFramework.Network;

namespace Peldador.Loophole.NetFramework
{
    [ComVisible(true)]
    public class NetFrameworkBridge
    {
        /// <summary>
        /// Each bridge builds its own three services when it is constructed, and the properties
        /// return those same instances on every call.
        /// </summary>
        private IStorage _mStorage = new PlistStorage();

        private IShell _mShell = new WindowsShell();

        private IAjax _mAjax = new NetFrameworkAjax();

        public IStorage Storage
        {
            get
            {
                return _mStorage;
            }
        }

        public IShell Shell
        {
            get
            {
                return _mShell;
            }
        }

        public IAjax Ajax
        {
            get
            {
                return _mAjax;
            }
        }
    }
}
