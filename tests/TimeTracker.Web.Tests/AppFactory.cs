/*
 * Hosts the web app for tests on its own temp SQLite file, with HolidayService's typed HttpClient
 * sent to the holiday API app hosted in memory. AddUserAsync writes users through the app's own
 * DbContext factory. Blazor builds a bUnit context that reuses the app's TimetrackerService and
 * HolidayService, with an authorised user whose NameIdentifier claim is the given id. DisposeAsync
 * shuts down both hosts and deletes the database file.
 */
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using timetracker.Data;

namespace TimeTracker.Web.Tests;

/// <summary>
/// The web app as Program.cs joins it, on its own SQLite file, with HolidayService's HttpClient
/// sent to the holiday API stand-in (stubs/HolidayApi) hosted in memory.
/// </summary>
public sealed class AppFactory : WebApplicationFactory<Program>
{
    private readonly string _dbFile = Path.Combine(Path.GetTempPath(), $"timetracker-test-{Guid.NewGuid():N}.db");
    private readonly WebApplicationFactory<HolidayApi.Program> _holidayApi = new();

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // With pooling off, no connection stays open on the file, so DisposeAsync can delete it.
        builder.UseSetting("ConnectionStrings:Timetracker", $"Data Source={_dbFile};Pooling=False");
        // The primary handler comes from the in-memory test server, so holiday requests never
        // leave the process.
        builder.ConfigureServices(services => services.AddHttpClient<HolidayService>()
            .ConfigurePrimaryHttpMessageHandler(() => _holidayApi.Server.CreateHandler()));
    }

    public async Task<int> AddUserAsync(string name)
    {
        await using var db = await Services.GetRequiredService<IDbContextFactory<TimetrackerDbContext>>().CreateDbContextAsync();
        var user = new User { Username = name };
        db.Users.Add(user);
        await db.SaveChangesAsync();
        // The Id is filled in by SaveChangesAsync, so it is read after the save.
        return user.Id;
    }

    /// <summary>A bUnit context whose pages get the app's services and a signed-in user.</summary>
    public BunitContext Blazor(int userId)
    {
        var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddMudServices();
        // The app's singleton instance is shared, so pages rendered by bUnit and calls made
        // through the factory see the same data.
        ctx.Services.AddSingleton(Services.GetRequiredService<TimetrackerService>());
        ctx.Services.AddTransient(_ => Services.GetRequiredService<HolidayService>());
        var auth = ctx.AddAuthorization();
        auth.SetAuthorized("tester");
        auth.SetClaims(new Claim(ClaimTypes.NameIdentifier, userId.ToString()));
        return ctx;
    }

    public override async ValueTask DisposeAsync()
    {
        await base.DisposeAsync();
        await _holidayApi.DisposeAsync();
        // The file is deleted last, after the app host that used it has been disposed.
        File.Delete(_dbFile);
    }
}
