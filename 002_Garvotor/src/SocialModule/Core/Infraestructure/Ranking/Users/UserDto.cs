using System;

namespace SocialModule.Core.Infraestructure.Ranking.Users
{
    /// <summary>
    /// Player data of a ranking entry. Fields are public so they can be filled on deserialisation.
    /// </summary>
    [Serializable]
    public class UserDto
    {
        // ReSharper disable once NotAccessedField.Global
        public string id;
        
        // ReSharper disable once NotAccessedField.Global
        public string name;
        
        // ReSharper disable once NotAccessedField.Global
        public string location;
        
        // ReSharper disable once NotAccessedField.Global
        public string score;

        public string secondaryScore;
    }
}
