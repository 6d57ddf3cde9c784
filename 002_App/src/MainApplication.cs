/*
 * WPF application type that adds nothing to System.Windows.Application.
 */
using System.Windows;

public sealed class MainApplication : Application
{
}
