// Stand-in for StructureMap 2.x's static ObjectFactory, which the StructureMap that NuGet serves (4.x)
// no longer has: only GetInstance(Type), handing on to a StructureMap 4.7.1 Container.
using System;

namespace StructureMap {
    public static class ObjectFactory {
        private static readonly Container container = new Container();

        public static object GetInstance(Type pluginType) {
            return container.GetInstance(pluginType);
        }
    }
}
