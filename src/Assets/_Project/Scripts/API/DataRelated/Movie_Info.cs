/*
 * Serialisable classes that describe the movie-details response. Movie_INFO is the root that
 * Processjson_MovieInfo fills with JsonUtility. Its info part holds descriptive text plus one
 * video and one audio stream record, and movie_data holds the stream id, container and category.
 * Field names must match the JSON keys, because JsonUtility matches fields by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#region Movie_Info1
/// <summary>
/// Account fields of a user_info block, shaped like UserInfo without nickName and message.
/// </summary>
[Serializable]
public class UserInfos
{
    public string username;
    public string password;
    public int auth;
    public string status;
    public string exp_date;
    public string is_trial;
    public string active_cons;
    public string created_at;
    public string max_connections;
    public List<string> allowed_output_formats;
}
/// <summary>
/// Server address fields; server_protocol and port have the same form as in ServerInfo.
/// </summary>
[Serializable]
public class ServerInfos
{
    public string url;
    public string port;
    public string https_port;
    public string server_protocol;
}
#endregion

#region Movie_Info2
/// <summary>
/// Root of the movie-details JSON; info and movie_data mirror its two top-level keys.
/// </summary>
[Serializable]
public class Movie_INFO
{
    public Info info;
    public MovieData movie_data;
}
/// <summary>
/// Per-stream disposition flags read as integers; Disposition2 repeats the same fields for the
/// audio stream.
/// </summary>
[Serializable]
public class Disposition
{
    public int dub;
    public int original;
    public int comment;
    public int lyrics;
    public int karaoke;
    public int forced;
    public int hearing_impaired;
    public int visual_impaired;
    public int clean_effects;
    public int attached_pic;
    public int timed_thumbnails;
}

[Serializable]
public class Tags
{
    public string language;
    public string handler_name;
}

/// <summary>
/// Video stream description; values such as bit_rate, duration and nb_frames are held as strings,
/// so they must be parsed before any arithmetic.
/// </summary>
[Serializable]
public class Video
{
    public int index;
    public string codec_name;
    public string codec_long_name;
    public string profile;
    public string codec_type;
    public string codec_time_base;
    public string codec_tag_string;
    public string codec_tag;
    public int width;
    public int height;
    public int coded_width;
    public int coded_height;
    public int has_b_frames;
    public string sample_aspect_ratio;
    public string display_aspect_ratio;
    public string pix_fmt;
    public int level;
    public string color_range;
    public string color_space;
    public string color_transfer;
    public string color_primaries;
    public string chroma_location;
    public int refs;
    public string is_avc;
    public string nal_length_size;
    public string r_frame_rate;
    public string avg_frame_rate;
    public string time_base;
    public int start_pts;
    public string start_time;
    public int duration_ts;
    public string duration;
    public string bit_rate;
    public string bits_per_raw_sample;
    public string nb_frames;
    public Disposition disposition;
    public Tags tags;
}

[Serializable]
public class Disposition2
{
    public int dub;
    public int original;
    public int comment;
    public int lyrics;
    public int karaoke;
    public int forced;
    public int hearing_impaired;
    public int visual_impaired;
    public int clean_effects;
    public int attached_pic;
    public int timed_thumbnails;
}

[Serializable]
public class Tags2
{
    public string language;
    public string handler_name;
}

/// <summary>
/// Audio stream description, with the same string-held numeric values as Video plus sample and
/// channel fields.
/// </summary>
[Serializable]
public class Audio
{
    public int index;
    public string codec_name;
    public string codec_long_name;
    public string profile;
public string codec_type;
    public string codec_time_base;
    public string codec_tag_string;
    public string codec_tag;
    public string sample_fmt;
    public string sample_rate;
    public int channels;
    public string channel_layout;
    public int bits_per_sample;
    public string r_frame_rate;
    public string avg_frame_rate;
    public string time_base;
    public int start_pts;
    public string start_time;
    public int duration_ts;
    public string duration;
    public string bit_rate;
    public string max_bit_rate;
    public string nb_frames;
    public Disposition2 disposition;
    public Tags2 tags;
}

/// <summary>
/// Descriptive movie data; duration_secs and episode_run_time are integers, while rating and
/// releasedate stay strings.
/// </summary>
[Serializable]

public class Info
{
    public string director;
    public string plot;
    public string cast;
    public string rating;
    public string releasedate;
    public string movie_image;
    public string genre;
    public int duration_secs;
    public Video video;
    public Audio audio;
    public int bitrate;
    public string kinopoisk_url;
    public string name;
    public string o_name;
    public string cover_big;
    public string actors;
    public string description;
    public string age;
    public string rating_mpaa;
    public int rating_kinopoisk;
    public int rating_count_kinopoisk;
    public string country;
    public int episode_run_time;
    public string youtube_trailer;
    public List<string> backdrop_path;
    public int tmdb_id;
}

/// <summary>
/// Stream record for the movie; stream_id is numeric while category_id is a string, as in
/// AvailableChannel.
/// </summary>
[Serializable]
public class MovieData
{
    public int stream_id;
    public string name;
    public string added;
    public string category_id;
    public string container_extension;
    public object custom_sid;
    public string direct_source;
}
#endregion

#region Series_Info2
/// <summary>
/// Metadata for one season; season_number and episode_count are integers, and air_date is kept as
/// text.
/// </summary>
[Serializable]
public class Season
{
    public string air_date;
    public int episode_count;
    public int id;
    public string name;
    public string overview;
    public int season_number;
    public string cover;
    public string cover_big;
}
#endregion
