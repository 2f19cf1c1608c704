/*
 * StartDetection returns a request Guid, which GetDetectionProgress and CancelDetection then take
 * to poll or stop that detection.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public interface IDriverDetectionService
{
    Guid StartDetection(DetectRequestInfo detectRequestInfo);
        
    DetectEquipmentProgressResponse GetDetectionProgress(Guid requestId);

    void CancelDetection(Guid requestId);
}
