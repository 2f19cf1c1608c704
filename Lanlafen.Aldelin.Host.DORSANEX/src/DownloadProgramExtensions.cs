/*
 * Adds extension methods that let callers write request.BuildSuccess(...) or
 * request.BuildFailed(...); each one forwards to the matching static factory on
 * DownloadProgramResponse.
 */
using System;

using Grpc.Core;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class DownloadProgramExtensions
{
	public static DownloadProgramResponse BuildSuccess(this DownloadProgramRequest request, DownloadProgramResponseInfo programData)
	{
		return DownloadProgramResponse.BuildSuccess(request, programData);
	}

	public static DownloadProgramResponse BuildFailed(this DownloadProgramRequest request, Exception exception)
	{
		return DownloadProgramResponse.BuildFromError(request, exception);
	}
}
