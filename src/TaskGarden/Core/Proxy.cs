/*
 * A DispatchProxy that forwards every interface call to an InstanceDef, such as the pool. Create
 * builds the proxy and attaches the definition. Invoke validates the method and then passes it,
 * together with Target, to Def.Call.
 */
using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core {
    internal class Proxy : DispatchProxy {
        internal InstanceDef        Def;
        internal object             Target;
        private  MethodBase         _method;
        private  IMethodValidity    _validity;

        public Proxy() { }

        public static Proxy Create<TInterface>(InstanceDef def) {
            var proxy = (Proxy)(object)Create<TInterface, Proxy>();

            proxy.Def = def;

            return proxy;
        }

        /// <summary>
        /// Calls DispatchProxy's generic factory through reflection, for interface types that are
        /// only known at runtime.
        /// </summary>
        public static Proxy Create(Type classToProxy, InstanceDef def) { // for generic interfaces
            var theMethod = typeof(DispatchProxy).GetMethod(am.bkh(-420786523), BindingFlags.Static | BindingFlags.Public, null, Type.EmptyTypes, null).MakeGenericMethod(new Type[] { classToProxy, typeof(Proxy) });
            var proxy = (Proxy)theMethod.Invoke(null, null);

            proxy.Def = def;

            return proxy;
        }

        public static DispatchProxy GetRealProxy(object proxy) => proxy as Proxy;
        public object GetTransparentProxy() => this;

        protected override object Invoke(MethodInfo targetMethod, object[] args ) {
            ValidateMethod(targetMethod);
            return Def.Call(_validity, Target, targetMethod, args, out int _ );
        }

        public void ValidateMethod(MethodBase method) {
            // The earlier validity is passed back only when the same method is called again, so
            // ValidateMethod can reuse it; a different method starts from null.
            _validity = Def.ValidateMethod(method == _method ? _validity : null, Target, method, true);
            _method = method;
        }
    }
}
