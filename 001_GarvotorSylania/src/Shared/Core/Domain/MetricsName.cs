// The enums of Shared.Core.Domain and the files importing it name [MetricsName] from this namespace; the
// attribute stands in Shared.Infrastructure, where GetMetricsName reads it. One alias for every file.
global using MetricsNameAttribute = Garvotor.Sylania.Shared.Infrastructure.MetricsNameAttribute;
