// Stand-in for the game's lobby server (not rebuilt): gamer tags. A tag must have the data model's
// length and be held by no other player; a tag that passes and is not only checked is saved.
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;

namespace Servers
{
    public partial class LobbyServer
    {
        private void Handle(GamerTagSetRequest request)
        {
            string tag = request.Text;
            int min = world.DataModel.GetIntSetting(Model.Setting.gamerTagMinLength, 0);
            int max = world.DataModel.GetIntSetting(Model.Setting.gamerTagMaxLength, 0);
            GamerTagSetResponse response = new GamerTagSetResponse();
            if (tag.Length < min)
            {
                response.MsgCode = "gamer_tag_too_short";
                response.MsgParameter = min.ToString();
            }
            else if (tag.Length > max)
            {
                response.MsgCode = "gamer_tag_too_long";
                response.MsgParameter = max.ToString();
            }
            else if (world.Players.Exists(p => p != player && p.Profile.GamerTag == tag))
            {
                response.MsgCode = "gamer_tag_taken";
                response.MsgParameter = tag;
            }
            else
            {
                response.Success = true;
            }
            if (response.Success && !request.ValidateOnly)
            {
                player.Profile.GamerTag = tag;
                response.GamerTag = tag;
            }
            Send(ProfileConstants.moduleId, MessageType.GamerTagSetResponse, response);
            if (response.GamerTag != null)
                SendProfile();
        }
    }
}
