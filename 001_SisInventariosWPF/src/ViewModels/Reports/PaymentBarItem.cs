using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.BusinessLogic.Commands.Sales;
using SisInventarios.Application.BusinessLogic.Stores.Queries.GetAll;
using SisInventarios.Application.Features.Products.Queries.GetBestSellingProducts;
using SisInventarios.Application.Features.Reports.Queries.GetDashboardStats;
using SisInventarios.Application.Interfaces.Services;
using SisInventarios.Domain.Entities.Business;
using SisInventarios.Domain.Entities.Pos;
using SisInventarios.Domain.Entities.Security;
using SisInventarios.WPF.Services;
using System.Windows.Threading;
using System.Windows;

namespace SisInventarios.WPF.ViewModels.Reports;

public record PaymentBarItem(string Name, decimal Total, double Percentage, string Color);
