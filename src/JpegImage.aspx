<%@ Page Language="C#" AutoEventWireup="true" Inherits="JpegImage" %>
