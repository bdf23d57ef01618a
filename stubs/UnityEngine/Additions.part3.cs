// Stands in for UnityEngine.Camera.ScreenToWorldPoint (called by the project's Spinneable roulette
// wheel): the mapping of an orthographic camera, whose view is 2 x orthographicSize world units
// high and centred on the camera's position.
namespace UnityEngine
{
    public partial class Camera
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = 2f * orthographicSize / Screen.height;
            var centre = transform.position;
            return new Vector3(
                centre.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                centre.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                centre.z + position.z);
        }
    }
}
