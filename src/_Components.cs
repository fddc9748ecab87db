global using Microsoft.AspNetCore.Components;
global using Microsoft.AspNetCore.Components.Authorization;
global using Microsoft.AspNetCore.Components.Routing;
global using Microsoft.AspNetCore.Components.Web;
global using Microsoft.AspNetCore.Components.Forms;

global using Microsoft.AspNetCore.Http;

global using Microsoft.EntityFrameworkCore;

global using Microsoft.Extensions.Configuration;


global using Radzen;
global using Radzen.Blazor;
