using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace SisInventarios.Application
{
    public static class DependencyInjection
    {
        public static IServiceCollection AddApplication(this IServiceCollection services)
        {
            var assembly = typeof(DependencyInjection).Assembly;

            services.AddMediatR(cfg =>
            {
                cfg.RegisterServicesFromAssembly(assembly);
                cfg.AddOpenBehavior(typeof(Common.ValidationBehavior<,>));
            });

            services.AddValidatorsFromAssembly(assembly, ServiceLifetime.Scoped, includeInternalTypes: true);

            return services;
        }
    }
}
