/*
 * Holds the JSON message shape for native input. The fields are public and the class is
 * Serializable so that JsonUtility.FromJson can fill code and data. NativeInputManager maps code
 * 0, 1 and other values to event kinds.
 */
using System;

namespace NativeInput.Core.Dtos
{
    [Serializable]
    public class NativeInputDto
    {
        public int code;
        public string data;

        public override string ToString()
        {
            return string.Format("[NativeInputDto] code:{0} data:{1}", code, data);
        }
    }
}
