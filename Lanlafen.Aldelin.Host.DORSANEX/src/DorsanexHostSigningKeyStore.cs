/*
 * Keeps one RSA key pair for the host in a JSON file under the service folder's Auth directory. On
 * first initialization it loads the pair from that file, or generates and saves a new 3072-bit
 * pair when the file is absent. InitializeAsync must complete before Key is read. After that,
 * every caller shares the loaded pair through a volatile field, and a one-slot semaphore ensures
 * that only one caller ever loads or creates the file.
 */
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using DORSANEX.Core.Configuration;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class DorsanexHostSigningKey
{
	public string PrivateKey { get; set; } = string.Empty;

	public string PublicKey { get; set; } = string.Empty;
}

public sealed class DorsanexHostSigningKeyStore : IDorsanexHostSigningKeyStore
{
	public string FilePath { get; }

	/// <summary>
	/// Throws until InitializeAsync has finished. Volatile.Read pairs with the Volatile.Write after
	/// loading, so readers on other threads see a fully built key object.
	/// </summary>
	public DorsanexHostSigningKey Key =>
		Volatile.Read(ref key) ?? throw new InvalidOperationException("The DORSANEX Host signing-key store has not been initialized.");

	public async Task InitializeAsync(CancellationToken cancellationToken = default)
	{
		await gate.WaitAsync(cancellationToken);
		try {
			// This check sits inside the gate, so concurrent first callers load or create the file
			// only once and later calls return without touching disk.
			if (key != null)
				return;

			var loadedKey = await LoadOrCreateAsync(cancellationToken);
			Volatile.Write(ref key, loadedKey);
		}
		finally {
			gate.Release();
		}
	}

	public DorsanexHostSigningKeyStore(IServiceFolderProvider serviceFolderProvider)
	{
		FilePath = Path.Combine(serviceFolderProvider.Folder, "Auth", "key.json");
	}

	private async Task<DorsanexHostSigningKey> LoadOrCreateAsync(CancellationToken cancellationToken)
	{
		if (System.IO.File.Exists(FilePath)) {
			// A file whose JSON is just null deserializes to null, which is rejected here rather
			// than becoming an empty key.
			var existingKey = JsonSerializer.Deserialize<DorsanexHostSigningKey>(await System.IO.File.ReadAllTextAsync(FilePath, cancellationToken));
			if (existingKey == null)
				throw new InvalidDataException($"DORSANEX Host signing-key file '{FilePath}' is invalid.");
			Validate(existingKey);
			return existingKey;
		}

		// A new pair is generated only when no file exists; an existing file that fails validation
		// throws instead of being replaced.
		using var rsa = RSA.Create(3072);
		var created = new DorsanexHostSigningKey {
			PrivateKey = rsa.ExportPkcs8PrivateKeyPem(),
			PublicKey = rsa.ExportSubjectPublicKeyInfoPem()
		};
		await WriteAtomicallyAsync(created, cancellationToken);
		return created;
	}

	private async Task WriteAtomicallyAsync(DorsanexHostSigningKey key, CancellationToken cancellationToken)
	{
		var directory = Path.GetDirectoryName(FilePath)!;
		Directory.CreateDirectory(directory);
		// The temporary file sits in the same directory as the target, so the move replaces
		// key.json by a rename and readers never see a half-written file.
		var temporaryPath = Path.Combine(directory, $".{Path.GetFileName(FilePath)}.{Guid.NewGuid():N}.tmp");

		try {
			await System.IO.File.WriteAllTextAsync(temporaryPath, JsonSerializer.Serialize(key, SerializerOptions), cancellationToken);
			if (!OperatingSystem.IsWindows())
				System.IO.File.SetUnixFileMode(temporaryPath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
			System.IO.File.Move(temporaryPath, FilePath, overwrite: true);
		}
		finally {
			// This only finds something when writing or moving failed, because after a successful
			// move the temporary path no longer exists.
			if (System.IO.File.Exists(temporaryPath))
				System.IO.File.Delete(temporaryPath);
		}
	}

	private static void Validate(DorsanexHostSigningKey key)
	{
		if (string.IsNullOrWhiteSpace(key.PrivateKey) || string.IsNullOrWhiteSpace(key.PublicKey))
			throw new InvalidDataException("DORSANEX Host signing-key material is missing.");

		using var rsa = RSA.Create();
		rsa.ImportFromPem(key.PrivateKey);
		// The stored public PEM must match, as exact text, the one regenerated from the private
		// key, so a mismatched pair fails, and so does the same key with different formatting.
		// Keys under 2048 bits are also rejected.
		if (rsa.KeySize < 2048 || rsa.ExportSubjectPublicKeyInfoPem().AsSpan().SequenceEqual(key.PublicKey.AsSpan()) == false)
			throw new InvalidDataException("DORSANEX Host signing-key material is invalid or mismatched.");
	}

	private readonly SemaphoreSlim gate = new(1, 1);
	private DorsanexHostSigningKey? key;

	private static readonly JsonSerializerOptions SerializerOptions = new() {
		WriteIndented = true,
	};
}
