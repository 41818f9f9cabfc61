using System.Windows;
namespace GDIDrawWPF
{
    public partial class App : Application
    {
    }

}
