using System.Reflection;
using BackEnd;
using Clients.EvbeNor.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

namespace Clients.EvbeNor.Tests;

/// <summary>The back-end stand-in, started on a free loopback port for one class of tests.</summary>
public class BackEndFixture : IAsyncLifetime
{
    private readonly WebApplication _app = BackEnd.Program.Create(new[] { "--urls", "http://127.0.0.1:0" });

    public IConfiguration Settings => _app.Configuration.GetSection("BackEnd");
    public Store Store => _app.Services.GetRequiredService<Store>();
    public EvbeNorSettings ClientSettings => new() { BaseUri = new Uri(_app.Urls.First()), AuthToken = Settings["AuthToken"] };

    public Task InitializeAsync() => _app.StartAsync();
    public async Task DisposeAsync() => await _app.DisposeAsync();
}

/// <summary>A Serilog logger that keeps what it is told.</summary>
public class LogEvents : List<LogEvent>, ILogEventSink
{
    public ILogger Logger => new LoggerConfiguration().WriteTo.Sink(this).CreateLogger();

    public void Emit(LogEvent logEvent) => Add(logEvent);
}

/// <summary>A host object of interface T whose getters answer the given values, else their defaults.</summary>
public class Fake : DispatchProxy
{
    private Dictionary<string, object?> _values = new();

    public static T Of<T>(object values) where T : class
    {
        var fake = Create<T, Fake>();
        ((Fake)(object)fake)._values = values.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(values));
        return fake;
    }

    protected override object? Invoke(MethodInfo? method, object?[]? args) =>
        _values.TryGetValue(method!.Name.Substring("get_".Length), out var value) ? value
        : method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
}
