/*
 * Decides whether a cleanup pass is due, and whether an item last modified at a given time should
 * be removed.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramUploadCleanService
    {
        bool NeedCheck();

        bool NeedRemove(DateTime lastModified);
    }
}
