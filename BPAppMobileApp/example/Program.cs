// Starts the phone app as MainActivity does, on the Android platform stand-in of stubs/, and uses it
// as a person would. Settings, as arguments: the service's address, a login and a password.
using System;
using System.Linq;
using BPAppMobileApp;
using BPAppMobileApp.Common;
using BPAppMobileApp.Views;
using Xamarin.Forms;

var service = args[0].TrimEnd('/') + "/";
Constants.BaseURI = service + "api/";
Constants.AuthURI = service + "connect/token";

// Forms must be initialized before App builds its pages.
Forms.Init();
var app = new App();
Forms.LoadApplication(app);
Show(app.MainPage);

// The fields are found by position, e-mail first and password second, in the order LoginPage adds
// them.
var login = (StackLayout)((LoginPage)app.MainPage).Content;
var entries = login.Children.OfType<Entry>().ToList();
entries[0].Text = args[1];
entries[1].Text = args[2];
// Runs the login command directly, as a tap on the page's only button would.
login.Children.OfType<Button>().Single().Command.Execute(null);
Show(app.MainPage);

// MainPage becomes a NavigationPage only after a successful login. Otherwise the login page stays
// and the browsing below is skipped.
if (app.MainPage is NavigationPage navigation)
{
    var main = (MainPage)navigation.CurrentPage;
    var list = (ListView)main.Content;
    foreach (var contract in list.ItemsSource.Cast<object>().ToList())
    {
        // Selecting a contract pushes its detail page, which is printed and then popped to return
        // to the list.
        list.SelectedItem = contract;
        Show(navigation.CurrentPage);
        navigation.PopAsync().Wait();
    }
    // The list page's only toolbar item holds the logout command.
    main.ToolbarItems.Single().Command.Execute(null);
    Show(app.MainPage);
}

static void Show(Page page)
{
    // Prints the page on top of a navigation stack rather than the stack itself.
    page = (page as NavigationPage)?.CurrentPage ?? page;
    Console.WriteLine($"== {page.GetType().Name}: {page.Title}");
    var content = ((ContentPage)page).Content;
    // Content that is not a StackLayout is treated as a list with one view.
    foreach (var view in (content as StackLayout)?.Children ?? new[] { content }.ToList())
    {
        // Each kind of view has its own line format. Password entries print stars, and list rows
        // print their text and detail.
        Console.WriteLine(view switch
        {
            Label label => "   " + label.Text,
            Entry entry => $"   [{entry.Placeholder}: {(entry.IsPassword ? "***" : entry.Text)}]",
            Button button => $"   ({button.Text})",
            ListView list => string.Join("\n", list.TemplatedItems.Cast<TextCell>().Select(cell => $"   - {cell.Text}: {cell.Detail}")),
            _ => "   " + view
        });
    }
    foreach (var item in page.ToolbarItems)
    {
        Console.WriteLine($"   <{item.Text}>");
    }
}
