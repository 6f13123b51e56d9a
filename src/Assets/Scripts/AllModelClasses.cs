/*
 * Serializable data classes that hold the parsed details of episodes, series and media streams.
 * Episode details carry text fields and a list of backdrop paths. Video and audio stream records
 * each carry a numeric disposition block and a tags block that holds a duration string. An Episode
 * nests an Infos block, and SeriesInfo groups episode arrays under string keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EpisodeInfo
{
    public string name;
    public string cover;
    public string plot;
    public string cast;
    public string director;
    public string genre;
    public string releaseDate;
    public string last_modified;
    public string rating;
    public int rating_5based;
    public List<string> backdrop_path; // Array of strings
    public string youtube_trailer;
    public string episode_run_time;
    public string category_id;
}

[Serializable]
public class Disposition_1
{
    /// <summary>
    /// The @ prefix lets the reserved word default be used as a field name; the field's real name
    /// is plain default.
    /// </summary>
    public int @default;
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
public class Tags_1
{
    public string DURATION;
}

[Serializable]
public class Video_1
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
    public string chroma_location;
    public int refs;
    public string quarter_sample;
    public string divx_packed;
    public string r_frame_rate;
    public string avg_frame_rate;
    public string time_base;
    public int start_pts;
    public string start_time;
    public Disposition_1 disposition;
    public Tags tags;


}

[Serializable]
public class Disposition_2
{
    /// <summary>
    /// Same keyword escape as in Disposition_1; this class has the same fields but is a separate
    /// type used by Audio_1.
    /// </summary>
    public int @default;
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
public class Tags_2
{
    public string DURATION;
}

[Serializable]
public class Audio_1
{
    public int index;
    public string codec_name;
    public string codec_long_name;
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
    public string bit_rate;
    public Disposition_2 disposition;
    public Tags_2 tags;


}

[Serializable]
public class Episode
{
    public string id;
    public int episode_num;
    public string title;
    public string container_extension;
    /// <summary>
    /// Nested detail block for this episode. Duration is held twice: as whole seconds in
    /// duration_secs and as text in duration.
    /// </summary>
    public Infos info;
    public string custom_sid;
    public int added;
    public int season;
    public string direct_source;
}

[Serializable]
public class Infos
{
    public string movie_image;
    public string plot;
    public string releasedate;
    public double rating;
    public string name;
    public int duration_secs;
    public string duration;
    public int bitrate;
}


[Serializable]
public class SeriesInfo
{
    /// <summary>
    /// Starts as an empty dictionary so it can be read before anything fills it. Unity's built-in
    /// serializer does not handle Dictionary fields, so this map is neither shown in the Inspector
    /// nor written by JsonUtility.
    /// </summary>
    public Dictionary<string, Episode[]> episodes = new Dictionary<string, Episode[]>();
}
