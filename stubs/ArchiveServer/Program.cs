// Replacement for the archive server: the program. Serves http://<host:port>/exchangePAMWS/
// (exchangePAMWS.asmx, Uploader.aspx, GetFile.aspx, GetForm.aspx) over its document store and the
// MailStore mailboxes. Settings (command line or configuration): --urls http://<host>:<port>,
// --store <dir> (documents and configuration files), --mailstore <dir> (MailStore root; default
// the environment's MAILSTORE_ROOT).
using System;
using System.Linq;
using ArchiveServer;
using MailStore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
string storeDir = builder.Configuration["store"];
string mailStoreDir = builder.Configuration["mailstore"] ?? builder.Configuration["MAILSTORE_ROOT"];
if (string.IsNullOrEmpty(storeDir) || string.IsNullOrEmpty(mailStoreDir))
{
    Console.Error.WriteLine("Usage: ArchiveServer --urls http://<host>:<port> --store <dir> [--mailstore <dir>] (or MAILSTORE_ROOT)");
    return 2;
}

MailRoot mailRoot = new MailRoot(mailStoreDir);
DocumentStore documents = new DocumentStore(storeDir);
ServerConfig config = new ServerConfig(storeDir, mailRoot);
Handlers handlers = new Handlers(documents, mailRoot);

builder.Services.AddSoapCore();
builder.Services.AddSingleton(sp =>
{
    IServer server = sp.GetRequiredService<IServer>();
    // This server's own host:port, from the address it listens on.
    return new ExchangePAMWS(config, documents, () => new Uri(server.Features.Get<IServerAddressesFeature>().Addresses.First()).Authority);
});

WebApplication app = builder.Build();
app.MapGet("/exchangePAMWS/exchangePAMWS.asmx", () => Results.Text("exchangePAMWS", "text/plain"));
app.MapPost("/exchangePAMWS/Uploader.aspx", handlers.Upload);
app.MapGet("/exchangePAMWS/GetFile.aspx", handlers.GetFile);
app.MapGet("/exchangePAMWS/GetForm.aspx", handlers.GetForm);
app.UseRouting();
((IApplicationBuilder)app).UseSoapEndpoint<ExchangePAMWS>("/exchangePAMWS/exchangePAMWS.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.Run();
return 0;
