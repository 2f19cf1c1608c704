/*
 * Holds the immutable outcome of a download for one request. It carries either the program data or
 * error text, and the IsSuccess flag says which. Instances are made only through the static
 * factories. The hash is computed on first use and cached.
 */
using System;
using System.Text;

using Grpc.Core;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DownloadProgramResponse
{
	public DownloadProgramResponseInfo? ProgramData { get; }
	public string ErrorData { get; }
	public bool IsSuccess { get; }
	public DownloadProgramRequest Request { get; }

	public ulong Hash
	{
		get
		{
			// Computed at most once per instance; later reads return the cached value.
			return hash ??= GetHash();
		}
	}

	private ulong? hash;

	private ulong GetHash()
	{
		return FileHelper.CalculateHash(GetBinaryDataForHash());
	}

	private byte[] GetBinaryDataForHash()
	{
		if (IsSuccess)
		{
			return ProgramData.Data;
		}
		// For a failed response the hash covers the ASCII bytes of the error text, so identical
		// errors hash the same.
		return Encoding.ASCII.GetBytes(ErrorData);
	}

	public static DownloadProgramResponse BuildSuccess(DownloadProgramRequest request, DownloadProgramResponseInfo programData)
	{
		return new DownloadProgramResponse(request, programData, string.Empty, true);
	}

	public static DownloadProgramResponse BuildFromError(DownloadProgramRequest request, Exception error)
	{
		// A null error matches neither case pattern and reaches default, which stores an empty
		// string as the error text.
		switch (error)
		{
			case RpcException rpcException:

				// gRPC failures get their text from GrpcExceptionHandler instead of the
				// exception's ToString.
				return BuildFromRpcException(request, rpcException);

			default:

				return new DownloadProgramResponse(request, null, error?.ToString() ?? string.Empty, false);
		}
	}

	private static DownloadProgramResponse BuildFromRpcException(DownloadProgramRequest request, RpcException rpcException)
	{
		var errorData = GrpcExceptionHandler.GetRpcExceptionDetails(rpcException);

		return new DownloadProgramResponse(request, null, errorData, false);
	}

	private DownloadProgramResponse(DownloadProgramRequest request, DownloadProgramResponseInfo? programData, string errorData, bool isSuccess)
	{
		Request = request;
		ProgramData = programData;
		ErrorData = errorData;
		IsSuccess = isSuccess;
	}
}
