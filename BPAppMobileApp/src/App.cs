/*
 * Wires the phone app's objects through a small service locator and shows the login page first.
 * Every registration is a factory, so each GetInstance call builds a new object. MainPage and the
 * view models receive their provider from the locator when they are built. ServiceLocator.Current
 * is set before the login page is requested, because pages such as ItemDetailPage resolve the
 * provider through it.
 */
using System;
using System.Collections.Generic;
using BPAppMobileApp.API;
using BPAppMobileApp.ViewModels;
using BPAppMobileApp.Views;
using CommonServiceLocator;
using Xamarin.Forms;

namespace BPAppMobileApp
{
    public class App : Application
    {
        /// <summary>
        /// PhoneJobsTest replaces this value through Application.Current to make the following
        /// service calls fail.
        /// </summary>
        public string accesToken;

        public App()
        {
            var locator = new Locator();
            locator.Register<IServiceDataProvider>(() => new ServiceDataProvider());
            locator.Register(() => new LoginViewModel(locator.GetInstance<IServiceDataProvider>()));
            locator.Register(() => new ItemsViewModel(locator.GetInstance<IServiceDataProvider>()));
            locator.Register(() => new MainPage(locator.GetInstance<ItemsViewModel>()));
            ServiceLocator.SetLocatorProvider(() => locator);

            MainPage = ServiceLocator.Current.GetInstance<LoginViewModel>().Page;
        }

        /// <summary>The container behind ServiceLocator: every request builds a new instance.</summary>
        private class Locator : ServiceLocatorImplBase
        {
            private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

            public void Register<T>(Func<T> factory) where T : class
            {
                _factories[typeof(T)] = factory;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                // A type with no registration makes the dictionary lookup throw.
                return _factories[serviceType]();
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                // Returns one freshly built instance, because each type has at most one factory.
                return new[] { DoGetInstance(serviceType, null) };
            }
        }
    }
}
