/*
 * Resolves MVC controllers from the StructureMap container instead of constructing them directly,
 * then attaches the current request's controller context before handing each one back.
 */
using System;
using System.Web.Mvc;
using System.Web.Routing;
using StructureMap;

namespace Slingshot.Web.Mvc {
    public class StructureMapControllerFactory : DefaultControllerFactory {

        protected override IController GetControllerInstance(RequestContext context, Type controllerType) {
            // A null type means no controller matched the request, so the base factory's handling
            // is used.
            if (controllerType == null) {
                return base.GetControllerInstance(context, controllerType);
            }

            var controller = ObjectFactory.GetInstance(controllerType) as Controller;
            controller.ControllerContext = new ControllerContext(context, controller);

            return controller;
        }
    }
}
