/*
 * Runs the FM application as a web host that exposes the application service interfaces of the
 * contracts assembly through one JSON POST route. At startup it creates the database if needed and
 * inserts an identity user for each configured user not yet stored. For each request,
 * /api/fm/{service}/{method} is resolved to an interface method by name. The handler then signs in
 * the user named by the X-User header, checks that user's configured permissions against Authorize
 * policies, binds body properties to parameters by name and invokes the method. Results come back
 * as JSON, as a file or as 204, and the known ABP exceptions map to 400, 403 and 404.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Application.Services;
using Volo.Abp.Authorization;
using Volo.Abp.Content;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using Zaltavan.FM;
using Zaltavan.FM.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddApplication<FMHttpApiHostModule>(builder.Configuration);
var app = builder.Build();

// A missing Users section gives an empty list, so no user is seeded and no request can sign in.
var users = app.Configuration.GetSection("Users").Get<List<HostUser>>() ?? new List<HostUser>();
using (var scope = app.Services.CreateScope())
{
    // EnsureCreatedAsync builds the schema from the model only when the database does not exist.
    // It applies no migrations.
    await scope.ServiceProvider.GetRequiredService<FMDbContext>().Database.EnsureCreatedAsync();
    var userRepository = scope.ServiceProvider.GetRequiredService<IRepository<IdentityUser, Guid>>();
    foreach (var user in users)
    {
        // Matches by UserName only, so a restart skips users already stored and does not update
        // their Name or Surname.
        if (await userRepository.FirstOrDefaultAsync(x => x.UserName == user.UserName) == null)
        {
            await userRepository.InsertAsync(new IdentityUser(Guid.NewGuid(), user.UserName) { Name = user.Name, Surname = user.Surname });
        }
    }
}

var serviceTypes = typeof(FMApplicationContractsModule).Assembly.GetTypes()
    .Where(t => t.IsInterface && typeof(IApplicationService).IsAssignableFrom(t) && t.Name.EndsWith("AppService"))
    .ToDictionary(t => t.Name[1..^"AppService".Length], StringComparer.OrdinalIgnoreCase);
var jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);

app.MapPost("/api/fm/{service}/{method}", async (string service, string method, HttpContext http) =>
{
    // Async is appended and the name matches ignoring case, so getlist finds GetListAsync.
    // GetMethods on an interface lists only the methods declared on that interface, not the ones
    // it inherits. An unknown service yields null and so a 404.
    var interfaceMethod = serviceTypes.GetValueOrDefault(service)?.GetMethods()
        .FirstOrDefault(m => string.Equals(m.Name, method + "Async", StringComparison.OrdinalIgnoreCase));
    if (interfaceMethod == null)
    {
        return Error(StatusCodes.Status404NotFound, $"No method {method} on service {service}.");
    }

    // The implementing class's method is then looked up by the same name and parameter types so
    // that its attributes can be read.
    var appService = http.RequestServices.GetRequiredService(interfaceMethod.DeclaringType!);
    var parameters = interfaceMethod.GetParameters();
    var implementationMethod = appService.GetType().GetMethod(interfaceMethod.Name, parameters.Select(p => p.ParameterType).ToArray())!;

    // Sign-in stand-in (the auth server is not rebuilt): the X-User header names the signed-in user.
    var user = users.FirstOrDefault(u => u.UserName == http.Request.Headers["X-User"].ToString());
    // Sign-in happens only when the header names a configured user who also exists in the identity
    // table. Otherwise identityUser stays null.
    var identityUser = user == null ? null : await http.RequestServices.GetRequiredService<IRepository<IdentityUser, Guid>>()
        .FirstOrDefaultAsync(x => x.UserName == user.UserName);
    if (identityUser != null)
    {
        Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, identityUser.Id.ToString()) }, "X-User"));
    }

    // AllowAnonymous is read from the implementing method only. Policy names come from Authorize
    // attributes on both the class and the method, and attributes without a Policy are dropped.
    if (implementationMethod.GetCustomAttribute<AllowAnonymousAttribute>() == null)
    {
        var policies = appService.GetType().GetCustomAttributes<AuthorizeAttribute>()
            .Concat(implementationMethod.GetCustomAttributes<AuthorizeAttribute>())
            .Select(a => a.Policy).OfType<string>().ToList();
        // With no policies the call is open even to nobody. With policies, having no user gives
        // 401.
        if (policies.Count > 0 && identityUser == null)
        {
            return Error(StatusCodes.Status401Unauthorized, "No known user is signed in.");
        }

        // Every policy must appear in the user's Permissions, matched exactly. user is non-null
        // here because identityUser is only found for a configured user.
        var missing = policies.FirstOrDefault(p => !user!.Permissions.Contains(p));
        if (missing != null)
        {
            return Error(StatusCodes.Status403Forbidden, $"The permission {missing} is not granted.");
        }
    }

    var bodyText = await new StreamReader(http.Request.Body).ReadToEndAsync();
    // A blank body counts as an empty object, so every parameter falls back to its default below.
    // A body that is not valid JSON makes Parse throw.
    using var body = JsonDocument.Parse(string.IsNullOrWhiteSpace(bodyText) ? "{}" : bodyText);
    var arguments = parameters.Select(p =>
    {
        // Matches top-level properties by name, ignoring case: {"input":{"skipCount":20}} fills a
        // parameter named input. A missing property yields a default JsonProperty whose value kind
        // is Undefined.
        var property = body.RootElement.EnumerateObject().FirstOrDefault(x => string.Equals(x.Name, p.Name, StringComparison.OrdinalIgnoreCase));
        if (property.Value.ValueKind != JsonValueKind.Undefined)
        {
            return property.Value.Deserialize(p.ParameterType, jsonOptions);
        }

        // A class parameter other than string gets a new instance from its parameterless
        // constructor. Anything else gets null, which Invoke turns into the default for value
        // types.
        return p.ParameterType.IsClass && p.ParameterType != typeof(string) ? Activator.CreateInstance(p.ParameterType) : null;
    }).ToArray();

    try
    {
        // DoNotWrapExceptions lets exceptions thrown by the method reach the catch clauses
        // unwrapped. Exceptions of other types propagate out of the handler.
        var task = (Task)interfaceMethod.Invoke(appService, BindingFlags.DoNotWrapExceptions, null, arguments, null)!;
        await task;
        // A non-generic return type means a plain Task with no value, which is answered with 204.
        if (!interfaceMethod.ReturnType.IsGenericType)
        {
            return Results.NoContent();
        }

        // Result is read through reflection because T is known only at run time. The task has
        // already completed, so this does not block.
        var result = task.GetType().GetProperty("Result")!.GetValue(task);
        return result is IRemoteStreamContent content
            ? Results.File(content.GetStream(), content.ContentType, content.FileName)
            : Results.Json(result, jsonOptions);
    }
    catch (UserFriendlyException e)
    {
        return Error(StatusCodes.Status400BadRequest, e.Message);
    }
    catch (AbpAuthorizationException e)
    {
        return Error(StatusCodes.Status403Forbidden, e.Message);
    }
    catch (EntityNotFoundException e)
    {
        return Error(StatusCodes.Status404NotFound, e.Message);
    }
});

app.Run();

// Every error has one body shape, for example a 404 with {"error":{"message":"No method x on
// service y."}}.
static IResult Error(int statusCode, string message) => Results.Json(new { error = new { message } }, statusCode: statusCode);
