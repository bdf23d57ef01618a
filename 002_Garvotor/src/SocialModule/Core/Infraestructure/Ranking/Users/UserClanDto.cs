using System;

namespace SocialModule.Core.Infraestructure.Ranking.Users
{
    /// <summary>
    /// Clan data of a ranking entry. Fields are public so they can be filled on deserialisation.
    /// </summary>
    [Serializable]
    public class UserClanDto
    {
        // ReSharper disable once NotAccessedField.Global
        public string id;
        
        // ReSharper disable once NotAccessedField.Global
        public string name;
    }
}
