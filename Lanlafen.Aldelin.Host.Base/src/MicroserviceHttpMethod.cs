using System;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>
    /// Перечисление поддерживаемых HTTP методов для роутинова зависящего от метода, например, mids.
    /// </summary>
    [Flags]
    public enum MicroserviceHttpMethod
    {
        /// <summary>
        /// Ничего.
        /// </summary>
        None = 0,
        /// <summary>
        /// Метод Get.
        /// </summary>
        Get = 1 << 0,
        /// <summary>
        /// Метод Post.
        /// </summary>
        Post = 1 << 1,
        /// <summary>
        /// Метод Put.
        /// </summary>
        Put = 1 << 2,
        /// <summary>
        /// Метод Patch.
        /// </summary>
        Patch = 1 << 3,
        /// <summary>
        /// Метод Delete.
        /// </summary>
        Delete = 1 << 4,
        /// <summary>
        /// Любой метод.
        /// </summary>
        Any = Get | Post | Put | Patch | Delete
    }
}
