/*
 * Declares async request and check pairs for photo access and for file deletion permission, each
 * returning a bool.
 */
using System.Threading.Tasks;

namespace Models.Interfaces;
public interface IPermissionsService
{
    public Task<bool> RequestPhotoPermissionAsync();
    public Task<bool> CheckPhotoPermissionGrantedAsync();
    public Task<bool> RequestDeleteFilePermissionAsync();
    public Task<bool> CheckDeleteFilePermissionGrantedAsync();
}
