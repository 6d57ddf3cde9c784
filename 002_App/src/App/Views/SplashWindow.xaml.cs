namespace App.Views
{
    /// <summary>
    /// Логика взаимодействия для SplashWindow.xaml
    /// </summary>
    public sealed partial class SplashWindow : LoadableView
    {
    }
}
